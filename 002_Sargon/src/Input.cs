using System.Collections.Generic;

using Ur;
using SFML.Window;

namespace Sargon {
  /// <summary>
  /// Keyboard keys in the order of CSFML's sfKeyCode, then the mouse buttons.
  /// </summary>
  public enum Keys {
    A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
    Escape, LControl, LShift, LAlt, LSystem, RControl, RShift, RAlt, RSystem, Menu,
    LBracket, RBracket, Semicolon, Comma, Period, Quote, Slash, Backslash, Tilde, Equal, Hyphen,
    Space, Enter, Backspace, Tab, PageUp, PageDown, End, Home, Insert, Delete,
    Add, Subtract, Multiply, Divide, Left, Right, Up, Down,
    Numpad0, Numpad1, Numpad2, Numpad3, Numpad4, Numpad5, Numpad6, Numpad7, Numpad8, Numpad9,
    F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15, Pause,
    MouseLeft, MouseRight, MouseMiddle, MouseExtra1, MouseExtra2
  }

  public static class KeysExtensions {
    /// <summary>
    /// Went down this frame.
    /// </summary>
    public static bool pressed( this Keys k ){ return Input.state.is_pressed( k ); }
    /// <summary>
    /// Went up this frame.
    /// </summary>
    public static bool released( this Keys k ){ return Input.state.is_released( k ); }
    public static bool held( this Keys k ){ return Input.state.captureKeyHeld( k ); }
  }

  /// <summary>
  /// What the input did during one frame.
  /// </summary>
  public class InputState {
    List<Keys> _pressed = new List<Keys>();
    List<Keys> _released = new List<Keys>();
    HashSet<Keys> _held = new HashSet<Keys>();

    /// <summary>
    /// The keys that went down this frame.
    /// </summary>
    public IReadOnlyList<Keys> pressed { get { return _pressed; } }
    public crds2 mouseDelta { get; internal set; }

    /// <summary>
    /// True while k is down.
    /// </summary>
    public bool captureKeyHeld( Keys k ){ return _held.Contains( k ); }

    internal bool is_pressed( Keys k ){ return _pressed.Contains( k ); }
    internal bool is_released( Keys k ){ return _released.Contains( k ); }

    internal void key_down( Keys k ){
      // Key repeat sends more downs for a held key; only the first counts.
      if (_held.Add( k )) _pressed.Add( k );
    }

    internal void key_up( Keys k ){
      _held.Remove( k );
      _released.Add( k );
    }

    /// <summary>
    /// Starts a new frame: held keys stay held.
    /// </summary>
    internal void next_frame(){
      _pressed.Clear();
      _released.Clear();
    }
  }

  public static class Input {
    public static InputState state { get; } = new InputState();

    /// <summary>
    /// Takes the window's events of this frame into state and Mouse. Closing the window ends the
    /// game.
    /// </summary>
    internal static void poll( SFML.Graphics.RenderWindow window ){
      state.next_frame();
      crds2 before = Mouse.coords;
      Mouse.wheel = 0;
      Event e;
      while (window.PollEvent( out e )) {
        switch (e.Type) {
        case EventType.Closed: Game.terminate(); break;
        case EventType.KeyPressed: if (e.Key.Code >= 0) state.key_down( (Keys)e.Key.Code ); break;
        case EventType.KeyReleased: if (e.Key.Code >= 0) state.key_up( (Keys)e.Key.Code ); break;
        case EventType.MouseButtonPressed: state.key_down( Keys.MouseLeft + e.MouseButton.Button ); break;
        case EventType.MouseButtonReleased: state.key_up( Keys.MouseLeft + e.MouseButton.Button ); break;
        case EventType.MouseMoved: Mouse.coords = new crds2( e.MouseMove.X, e.MouseMove.Y ); break;
        // Only the vertical wheel.
        case EventType.MouseWheelScrolled: if (e.MouseWheelScroll.Wheel == 0) Mouse.wheel += e.MouseWheelScroll.Delta; break;
        }
      }
      Mouse.delta = Mouse.coords - before;
      state.mouseDelta = Mouse.delta;
    }
  }

  /// <summary>
  /// In window pixels.
  /// </summary>
  public static class Mouse {
    public static crds2 coords { get; internal set; }
    /// <summary>
    /// Movement this frame.
    /// </summary>
    public static crds2 delta { get; internal set; }
    /// <summary>
    /// Wheel steps this frame; away from the user is positive.
    /// </summary>
    public static float wheel { get; internal set; }
  }
}

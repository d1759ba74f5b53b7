// Replaces the SFML.Net binding (not on NuGet) with the few members Sargon calls; each one hands
// on to Debian's CSFML (libcsfml-dev), declared from the C headers in /usr/include/SFML.
using System.Runtime.InteropServices;

namespace SFML.Window {
  /// <summary>
  /// sfVector2f.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Vector2f {
    public float X, Y;
    public Vector2f( float x, float y ){ X = x; Y = y; }
  }

  /// <summary>
  /// sfVector2i.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Vector2i {
    public int X, Y;
    public Vector2i( int x, int y ){ X = x; Y = y; }
  }

  /// <summary>
  /// sfVector2u.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Vector2u {
    public uint X, Y;
  }

  /// <summary>
  /// sfVideoMode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct VideoMode {
    public uint Width, Height, BitsPerPixel;
    public VideoMode( uint width, uint height ){ Width = width; Height = height; BitsPerPixel = 32; }
  }

  /// <summary>
  /// The sfEventType values that are read; the others pass unnamed.
  /// </summary>
  public enum EventType {
    Closed = 0, KeyPressed = 5, KeyReleased = 6, MouseWheelScrolled = 8,
    MouseButtonPressed = 9, MouseButtonReleased = 10, MouseMoved = 11
  }

  /// <summary>
  /// The sfEvent union: the type, then the members of the event that type names. 24 bytes, the
  /// size of its largest member (sfKeyEvent).
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 24)]
  public struct Event {
    [FieldOffset(0)] public EventType Type;
    [FieldOffset(4)] public KeyEvent Key;
    [FieldOffset(4)] public MouseMoveEvent MouseMove;
    [FieldOffset(4)] public MouseButtonEvent MouseButton;
    [FieldOffset(4)] public MouseWheelScrollEvent MouseWheelScroll;
  }

  /// <summary>
  /// Code is an sfKeyCode: sfKeyA = 0 ... sfKeyPause = 100, sfKeyUnknown = -1.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct KeyEvent { public int Code, Alt, Control, Shift, System; }

  [StructLayout(LayoutKind.Sequential)]
  public struct MouseMoveEvent { public int X, Y; }

  /// <summary>
  /// Button is an sfMouseButton: left, right, middle, extra 1, extra 2.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct MouseButtonEvent { public int Button, X, Y; }

  /// <summary>
  /// Wheel 0 is the vertical wheel.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct MouseWheelScrollEvent { public int Wheel; public float Delta; public int X, Y; }
}

using System.Collections.Generic;

namespace Sargon {
  public delegate void SimpleCall();

  /// <summary>
  /// When registered methods run. Init methods run once, at the start of the next frame.
  /// </summary>
  public enum Trigger { Init, INPUT, TICK, RENDER }

  /// <summary>
  /// Keeps the states and the methods they registered, and runs them frame by frame. States may be
  /// made on another thread: everything here takes frame_lock, which a frame holds from start to
  /// end.
  /// </summary>
  public static class SessionManager {
    /// <summary>
    /// Held by each frame, and by LoadManager while allTasksProcessed runs, so a frame never sees
    /// a state half made.
    /// </summary>
    internal static readonly object frame_lock = new object();
    /// <summary>
    /// Seconds between two TICKs: 60 a second.
    /// </summary>
    internal const float tick_step = 1f / 60f;

    static List<State> _new_states = new List<State>();
    static List<State> _states = new List<State>();
    static Dictionary<Trigger, List<SimpleCall>> _methods = new Dictionary<Trigger, List<SimpleCall>>();
    static float _tick_time;

    static SessionManager(){
      foreach (Trigger t in new[] { Trigger.Init, Trigger.INPUT, Trigger.TICK, Trigger.RENDER })
        _methods[t] = new List<SimpleCall>();
    }

    #region States
    /// <summary>
    /// The state is initialised at the start of the next frame.
    /// </summary>
    public static void enqueueState( State s ){
      lock (frame_lock) _new_states.Add( s );
    }

    /// <summary>
    /// Unregisters the state's methods and runs its cleanup.
    /// </summary>
    public static void remove_state( State s ){
      lock (frame_lock) {
        _new_states.Remove( s );
        _states.Remove( s );
        s._cleanup();
      }
    }
    #endregion

    #region Methods
    public static void register( Trigger t, SimpleCall method ){
      lock (frame_lock) _methods[t].Add( method );
    }

    public static void unregister( Trigger t, SimpleCall method ){
      lock (frame_lock) _methods[t].Remove( method );
    }

    /// <summary>
    /// Runs over a copy, so methods may register, unregister or kill states; one unregistered
    /// meanwhile is skipped.
    /// </summary>
    static void run( Trigger t ){
      foreach (var m in _methods[t].ToArray())
        if (_methods[t].Contains( m )) m();
    }
    #endregion

    /// <summary>
    /// One frame of dt seconds: new states are initialised and the Init methods run (once), then
    /// INPUT, as many TICKs as dt holds, RENDER, and the canvases are drawn.
    /// </summary>
    internal static void frame( float dt ){
      lock (frame_lock) {
        var fresh = _new_states.ToArray();
        _new_states.Clear();
        _states.AddRange( fresh );
        foreach (var s in fresh) s._initialize();
        var init = _methods[Trigger.Init].ToArray();
        _methods[Trigger.Init].Clear();
        foreach (var m in init) m();

        run( Trigger.INPUT );
        // A long frame (e.g. loading) catches up a quarter second at most.
        _tick_time += dt;
        if (_tick_time > 0.25f) _tick_time = 0.25f;
        while (_tick_time >= tick_step) {
          run( Trigger.TICK );
          _tick_time -= tick_step;
        }
        Game.interpolation = _tick_time / tick_step;
        run( Trigger.RENDER );
        Canvas.draw_all();
      }
    }
  }
}

using System.Diagnostics;

using SFML.Graphics;
using SFML.Window;

namespace Sargon {
  /// <summary>
  /// Opens the window and runs the frames.
  /// </summary>
  public static class Game {
    /// <summary>
    /// Seconds the last frame took.
    /// </summary>
    public static float frame_time { get; private set; }
    /// <summary>
    /// How far the time is between the last TICK and the next, from 0 to 1.
    /// </summary>
    public static float interpolation { get; internal set; }
    static volatile bool _running;

    /// <summary>
    /// Ends the game after the current frame.
    /// </summary>
    public static void terminate(){
      _running = false;
    }

    /// <summary>
    /// Opens a Screen.w by Screen.h window and runs frames until terminate() or the window is
    /// closed. States made before (or from other threads meanwhile) start with the next frame.
    /// </summary>
    public static void run( string title = "Pixels" ){
      var window = new RenderWindow( new VideoMode( (uint)Screen.w, (uint)Screen.h ), title );
      // In the corner, so it is whole on a screen of its size (e.g. Xvfb's 1280x720).
      window.Position = new Vector2i( 0, 0 );
      window.SetFramerateLimit( 60 );
      Rendering.Renderer.target = window;
      _running = true;

      var clock = Stopwatch.StartNew();
      double last = 0, second_start = 0;
      int frames = 0;
      while (_running && window.IsOpen) {
        double now = clock.Elapsed.TotalSeconds;
        frame_time = (float)(now - last);
        last = now;

        Input.poll( window );
        window.Clear( SFML.Graphics.Color.Black );
        SessionManager.frame( frame_time );
        window.Display();

        frames++;
        if (now - second_start >= 1) {
          Stats.frames_last_second = frames;
          frames = 0;
          second_start = now;
        }
      }
      Rendering.Renderer.target = null;
      window.Dispose();
    }
  }

  /// <summary>
  /// The window's size in pixels, and its half.
  /// </summary>
  public static class Screen {
    public const int w = 1280;
    public const int h = 720;
    public const int w2 = w / 2;
    public const int h2 = h / 2;
  }

  public static class Stats {
    public static int frames_last_second { get; internal set; }
    /// <summary>
    /// Sprites drawn in the last frame.
    /// </summary>
    public static int num_sprites { get; internal set; }
  }
}

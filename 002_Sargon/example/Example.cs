// A short example of Sargon: a LoadManager loads a texture (with its .def), a shader and a font,
// printing its progress; then a state draws a poly, a generated texture, a named area of the
// loaded texture and a line of text each frame, and ends the game after about 3 seconds.
using System;

using Ur;
using Sargon;
using Sargon.Loaders;

namespace SargonExample {
  static class Program {
    static void Main(){
      var loader = new LoadManager();
      loader.add( "tiles.png" ); // tiles.def beside it names its areas
      loader.add( "tint.sfx" );
      loader.add( "../../001_Pixels/Assets/DejaVuSans.ttf" ); // the game's font, not copied
      loader.whenUpdated += ( done, total, message ) => Console.WriteLine( "progress" + message );
      loader.ItemLoaded += l => Console.WriteLine( "loaded by " + l.GetType().Name );
      loader.ItemFailed += l => Console.WriteLine( "failed in " + l.GetType().Name );
      // On the loader's thread, under the frame lock: the state starts with the next frame.
      loader.allTasksProcessed += () => { Console.WriteLine( "all processed" ); new Show(); };
      loader.execute();
      Game.run( "Sargon example" );
    }
  }

  /// <summary>
  /// Adds its four drawings to a canvas each frame, as temporary ones the canvas drops once drawn.
  /// </summary>
  class Show : State {
    Canvas canvas = new Canvas( 0 );
    Renderable[] items;
    Text text;
    float time;

    public Show(){
      register_method( Trigger.RENDER, render );
    }

    // On the game's thread, before the first RENDER.
    protected override void initialize(){
      var poly = new Poly( new[] { new crds2( 100, 320 ), new crds2( 250, 80 ), new crds2( 400, 320 ) } );
      poly.fill_color = (Color)0xFF40C040u;
      var made = Texture.generate( "made", 200, 240 );
      made.clear( new Color( 0.9f, 0.8f, 0.2f, 1 ) );
      var area = new Sprite { texture = "tiles", coords = new crds2( 750, 80 ), scale = new crds2( 7.5f, 7.5f ) };
      area.named_area( "right" );
      text = new Text( "", new Rect( 0, 450, Screen.w, 60 ) );
      items = new Renderable[] { poly, new Sprite { texture = made, coords = new crds2( 480, 80 ) }, area, text };
      foreach (var r in items) r.temporary = true;
    }

    void render(){
      time += Game.frame_time;
      text.text = "Hello from Sargon, " + time.ToString( "0.0" ) + " s";
      foreach (var r in items) canvas.add( r );
      if (time > 3) Game.terminate();
    }
  }
}

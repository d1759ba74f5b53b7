/*
 * Base of the asset loaders. A loader moves from pending to loading when startLoad runs, then to
 * success or failed when its subclass calls complete exactly once. Each progress change and the
 * completion raise Updated, which LoadManager listens to. Progress before completion is held under
 * 1, so only complete reports 1. The subclasses below are tied to file extensions by
 * SargonLoaderAttribute, and the texture loader also reads an optional .def file next to the
 * image.
 */
using System;
using System.IO;

using Ur;

namespace Sargon.Loaders {
  public abstract class Loader {
    protected readonly string path;
    protected LoadState state;
    protected int bulk;

    protected internal Loader(string path){
      this.path = path;
      this.bulk = 100;
      this.state = LoadState.pending;
    }

    #region Progress updates
    float _progress = 0.0f;
    public event LoaderEvent Updated;

    protected float progress {
      get { return _progress;}
      set {
        if (Maths.approximately(_progress, value)) return;
        // Values of 1 or more become 0.99, leaving the full value to complete.
        if (value >= 1.0f) value = 0.99f;
        _progress = value;
        triggerUpdate();
      }
    }

    protected void triggerUpdate(){
      if (Updated != null) Updated( new LoaderEventArgs( this, state, progress, "") );
      // A completion event that no one receives raises an exception.
      if (completed && Updated == null) throw new LoaderException("Warning! Nothing will catch the completion event.");
      
    }

    internal bool completed { 
      get {
        return (state == LoadState.failed || state == LoadState.success);
      }
    }
    #endregion

    #region Initiate loading
    internal void startLoad(){
      if ( state != LoadState.pending ) throw new LoaderException("You attempted to start loading twice on the same loader.");
      state = LoadState.loading;
      progress = 0.0f;
      whenLoadStarts();
    }
    
    protected abstract void whenLoadStarts();
    #endregion

    protected void complete( LoadState finalState ){
      if (completed) throw new LoaderException("You are trying to complete a task more than once!");
      state = finalState;
      // Set directly, bypassing the 0.99 cap of the progress setter.
      _progress = 1.0f;
      triggerUpdate();
      // finalState must be success or failed; any other value raises, though Updated has already
      // fired with it.
      if (!completed ) throw new LoaderException("Invalid state on completion : " + finalState);
      whenLoadCompletes();
    }

    //override this to do some teardown once the load is complete
    protected virtual void whenLoadCompletes (){}

    internal static string findGenericMetadata(string asset_path){
      // E.g. img/hero.png tries img/hero.png.def first, then img/hero.def.
      string path_to_def = asset_path + ".def";
      if (File.Exists(path_to_def)) return path_to_def;

      else {
        path_to_def = asset_path.Substring( 0, asset_path.LastIndexOf('.') ) + ".def";
        if (File.Exists( path_to_def) ) return path_to_def;
        else return null;
      }
    }
  }


  #region Define loader classes
  [SargonLoader("wav|ogg")]
  class AudioLoader : Loader {
    public AudioLoader(string path) : base(path) {}

    protected override void whenLoadStarts(){
      Debug.Log("Loading audio chunk from " + path);
      var s = Audio.load(path);
      // The result of Audio.load decides the final state.
      complete( s ? LoadState.success : LoadState.failed );
    }
  }

  [SargonLoader("ttf|otf")]
  class FontLoader : Loader {
    public FontLoader(string path) : base(path) {}

    protected override void whenLoadStarts(){
      Debug.Log("Loading font from " + path);
      // A file that fails to load is reported as failed; thrown on the pool thread, it would end
      // the program.
      try { Font.load(path); }
      catch (Exception e) { Debug.Log(e.Message); complete( LoadState.failed ); return; }
      complete( LoadState.success );
    }
  }

  [SargonLoader("sfx")]
  class ShaderLoader : Loader {
    public ShaderLoader(string path) : base(path) {}

    protected override void whenLoadStarts(){
      Debug.Log("Loading shader from " + path);
      Shader s;
      try { s = new Shader(path); }
      catch (Exception e) { Debug.Log(e.Message); complete( LoadState.failed ); return; }
      // Nothing in Sargon draws with a shader, so it is released once it has loaded.
      s.Dispose();
      complete( LoadState.success );
    }

  }

  [SargonLoader("jpg|png|bmp")]
  class TextureLoader : Loader {
    public TextureLoader(string path) : base(path) {}

    protected override void whenLoadStarts(){
      Debug.Log("Loading texture from " + path);
      var t = Texture.load(path);

      // Texture.load gives null when the image could not be read.
      if (t == null) { complete( LoadState.failed ); return;}

      // Raises an Updated report before the metadata is read.
      progress = 0.8f;

      parseMetadata( path, t );
      
      complete( LoadState.success );
    }

    void parseMetadata(string asset_path, Texture t){
      string path_to_def = findGenericMetadata(asset_path);
      if (path_to_def == null) return;

      string[] lines = File.ReadAllLines(path_to_def);
      foreach (var l in lines) parse_line_for_texture(l, t);
    }

    void parse_line_for_texture(string line, Texture t){
      string x = line.Trim();
      // Split on single spaces, so words must be separated by exactly one space.
      var chunks = x.Split(' ');

      int x0 = 0, y0 = 0, x1 = 0, y1 = 0;
      
      switch (chunks[0]){
      case "GRID":
        // E.g. GRID 4 x 2 sets a grid of 4 by 2 cells; numbers that fail to parse stay 0.
        if (chunks.Length <= 3 || chunks[2] != "x")
          break;

        int.TryParse( chunks[1], out x0 );
        int.TryParse( chunks[3], out y0 );
        t.define_spritesheet( x0, y0 );
        break;
        
      case "AREA":
        if (chunks.Length > 2){
          string area_name = chunks[1];
          string coords = chunks[2];
          var parts = coords.Split(',');
          if (parts.Length == 4){
            int.TryParse( parts[0], out x0 );
            int.TryParse( parts[1], out y0 );
            int.TryParse( parts[2], out x1 );
            int.TryParse( parts[3], out y1 );
            // E.g. AREA head 0,0,32,32 stores a rectangle at 0,0 that is 32 wide and 32 high, as
            // the last pair is a size, not a corner.
            t.define_area( area_name, new int2(x0, y0), new int2(x1, y1) );
          }
        }
        break;

      case "META" :
        if (chunks.Length > 2){
          // Only the third word is kept as the value; further words are dropped.
          t.add_metadata( chunks[1], chunks[2] );
        }
        break;

      // Lines with any other first word, including blank ones, are ignored.
      default: break;
      }

    }
  }
  #endregion
}

/*
 * Holds textures of two kinds: images read from files through SFML with smoothing on, and render
 * targets made by generate that can be cleared to a colour. Both kinds enter a static table under
 * an id, either the file name without extension or the given identifier. They are fetched with
 * by_id or an implicit string conversion. The texture loader adds a sprite grid, named areas and
 * text metadata from a .def file.
 */
using System;
using System.Collections.Generic;

using Ur;
using SFML.Graphics;

namespace Sargon {
  public class Texture {
    public readonly string id;
    internal SFML.Graphics.Texture _tex;
    internal SFML.Graphics.RenderTexture _rtex;
    private bool _loading;
    private string _path;
    internal bool isRenderTex = false;

    int2 size;
    public int width { get { return size.x; } }
    public int height { get { return size.y; } }
    public bool loading { get { return _loading;}}
    
    Dictionary<string, IntRect> _named_areas = new Dictionary<string, IntRect>();
    Dictionary<string, string> _metadata = new Dictionary<string, string>();
    /// <summary>
    /// 1 by 1 by default, so one grid cell spans the whole texture.
    /// </summary>
    internal int2 grid = new int2(1, 1);

    Texture(string filepath){
      _path = filepath;
      id = Assets.id_from_path( filepath );
      _lookup[id] = this;
      reload();
    }

    Texture(string identifier, int w, int h){
      _path = "";
      _rtex = new RenderTexture((uint)w, (uint)h);
      isRenderTex = true;
      size.set( w, h );
      id = identifier;
      _lookup[id] = this;
    }

    public static Texture generate( string id, int w, int h ){
      return new Texture( id, w, h );
    }

    internal static Texture load (string path){
      var t = new Texture( path );
      // A file that SFML could not read leaves _tex null, so null is returned.
      return t._tex != null ? t : null;
    }

    internal void reload () {
      _loading = true;
      try {
        _tex = new SFML.Graphics.Texture( _path );
        _tex.Smooth = true;
        size.set( (int)_tex.Size.X, (int)_tex.Size.Y );
      }
      catch (Exception e) {
        Debug.Log(e.Message + " : " + _path );
        return;
      }
      finally {
        // Runs after the early return too, so loading is cleared either way.
        _loading = false;
      }
    }

#region Methods for auto-loader to use
    internal void define_spritesheet( int width, int height ) {
      grid = new int2( width, height );
    }

    internal void define_area ( string name, int2 upperleft, int2 dim ) {
      _named_areas[name] = new IntRect( upperleft.x, upperleft.y, dim.x, dim.y );
    }

    internal IntRect named_area( string name ){
      IntRect ir = new IntRect(int.MinValue, int.MinValue, int.MinValue, int.MinValue );
      // An unknown name raises instead of returning the placeholder.
      if (!_named_areas.TryGetValue( name, out ir))
        throw new Exception( "Unknown named area : " + id + ":" + name );

      return ir;
    }

    internal void add_metadata( string id, string value ){
      _metadata[id] = value;
    }
  
    public string get_metadata( string id ){
      string s = "";
      // For an unknown key TryGetValue sets s to null, so null is returned, not an empty string.
      _metadata.TryGetValue( id, out s );
      return s;
    }

    internal int2 grid_sprite_dim { 
      get {
        // E.g. a 256 by 128 texture with a 4 by 2 grid gives 64 by 64 cells.
        return new int2(size.x / grid.x, size.y / grid.y); 
      }
      
    }
#endregion

    internal SFML.Graphics.Texture getNativeTex(){
      // A render target serves the texture it draws into.
      if (!isRenderTex) return _tex;
      else return _rtex.Texture;
    }

    public void clear () {
      // File-backed textures are left unchanged.
      if (!isRenderTex) return;
      _rtex.Clear( SFML.Graphics.Color.Black );
    }
    public void clear (Sargon.Color color) {
      if (!isRenderTex) return;
      _rtex.Clear( Utility.to_sfml_color( color ) );
    }

    public static implicit operator Texture( string which_id ){
      return by_id( which_id );
    }
    static Dictionary<string, Texture> _lookup = new Dictionary<string,Texture>();
    public static Texture[] all { 
      get { 
        var texs = new Texture[ _lookup.Count ]; 
        // A copy, so later loads do not change the returned array.
        _lookup.Values.CopyTo(texs, 0); 
        return texs; 
      } 
    }

    public static Texture by_id(string id){
      Texture t;
      _lookup.TryGetValue(id, out t);
      return t;
    }
  }
}

/*
 * Wraps an SFML font and keeps every constructed font in a static table keyed by its file name
 * without extension, so fonts can be fetched by id or by implicit conversion from a string. load
 * is the entry point; the first font it loads becomes both the default and the current font.
 */
using System;
using System.Collections.Generic;

using Ur;
using SFML.Graphics;

namespace Sargon {
  public class Font : IDisposable {
    public readonly string id;
    internal SFML.Graphics.Font native_font_obj;
    static Font _current;
    static Font _deefault;

    Font (string path){
      native_font_obj = new SFML.Graphics.Font( path );
      id = Assets.id_from_path( path );
      // A later font with the same id replaces the earlier one in the table.
      _lookup[id] = this;

    }

    public static Font current {
      get { return _current;}
      set { _current = value; }
    }

    internal static Font load (string path){
      Font f = new Font(path);
      if (deefault == null) { deefault = f; current = f; }
      return f;
    }
    
    public void Dispose(){
      if (native_font_obj != null) native_font_obj.Dispose();
    }
    
    public static int num_loaded{
      get { 
        return _lookup.Count; 
      }
    }
    
    public static Font by_id(string id){
      Font f;
      _lookup.TryGetValue(id, out f);
      return f;
    }
    
    public static implicit operator Font( string identity ){
      return by_id( identity );
    }
    
    static Dictionary<string, Font> _lookup = new Dictionary<string,Font>();

    public static Font deefault {
      get { return _deefault;}
      private set { _deefault = value; }
    }

  }
}

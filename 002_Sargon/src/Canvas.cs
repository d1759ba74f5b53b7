using System.Collections.Generic;
using System.Linq;

namespace Sargon {
  /// <summary>
  /// Anything a canvas can hold and draw.
  /// </summary>
  public abstract class Renderable {
    /// <summary>
    /// Order inside a canvas that sorts; higher draws later, on top.
    /// </summary>
    public float zed;
    /// <summary>
    /// Dropped from its canvas after the canvas is drawn once.
    /// </summary>
    public bool temporary;

    protected internal abstract void display();
  }

  /// <summary>
  /// A layer of renderables. Canvases draw in order of z, lowest first, after every RENDER.
  /// </summary>
  public class Canvas {
    readonly float z;
    /// <summary>
    /// When set, items draw in order of zed; items of equal zed keep the order they were added in.
    /// </summary>
    public bool doSort;
    List<Renderable> _items = new List<Renderable>();

    public Canvas( float z ){
      this.z = z;
      lock (SessionManager.frame_lock) {
        // Inserted after the canvases of lower or equal z, so equal ones draw in creation order.
        int i = 0;
        while (i < _all.Count && _all[i].z <= z) i++;
        _all.Insert( i, this );
      }
    }

    public void add( Renderable r ){
      _items.Add( r );
    }

    void draw(){
      // OrderBy is a stable sort.
      if (doSort) _items = _items.OrderBy( r => r.zed ).ToList();
      foreach (var r in _items) r.display();
      _items.RemoveAll( r => r.temporary );
    }

    static List<Canvas> _all = new List<Canvas>();

    /// <summary>
    /// Draws every canvas, and counts the sprites drawn into Stats.num_sprites.
    /// </summary>
    internal static void draw_all(){
      Rendering.Renderer.sprites_drawn = 0;
      foreach (var c in _all.ToArray()) c.draw();
      Stats.num_sprites = Rendering.Renderer.sprites_drawn;
    }
  }
}

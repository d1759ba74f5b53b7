using Ur;

namespace Sargon {
  /// <summary>
  /// Words wrapped to the width of rect and aligned inside it, in Font.current. Nothing is drawn
  /// while no font is loaded.
  /// </summary>
  public class Text : Renderable {
    public enum HAlign { Left, Center, Right }
    public enum VAlign { Top, Center, Bottom }

    public string text;
    public Rect rect;
    public crds2 scale = crds2.one;
    public Color color = Color.white;
    public uint characterSize = 22;
    public HAlign horizontalAlign;
    public VAlign verticalAlign;

    public float alpha {
      get { return color.a; }
      set { color.a = value; }
    }

    /// <summary>
    /// Text at a point: the upper left corner of the screen-sized rect, aligned left and top.
    /// </summary>
    public Text( string text ){
      this.text = text;
      rect = new Rect( 0, 0, Screen.w, Screen.h );
      horizontalAlign = HAlign.Left;
      verticalAlign = VAlign.Top;
    }

    /// <summary>
    /// Text in a box: centred both ways, as on a button.
    /// </summary>
    public Text( string text, Rect rect ){
      this.text = text;
      this.rect = rect;
      horizontalAlign = HAlign.Center;
      verticalAlign = VAlign.Center;
    }

    protected internal override void display(){
      if (Font.current != null && !string.IsNullOrEmpty( text )) Rendering.Renderer.render_text( this );
    }
  }
}

using System;
using System.Collections.Generic;

using Ur;
using SFML.Graphics;
using SFML.Window;

namespace Sargon.Rendering {
  /// <summary>
  /// Draws renderables onto the game window through one reused native sprite and text. Without a
  /// window (before Game.run) nothing is drawn.
  /// </summary>
  static class Renderer {
    internal static RenderWindow target;
    /// <summary>
    /// Sprites drawn since Canvas.draw_all began the frame.
    /// </summary>
    internal static int sprites_drawn;
    static SFML.Graphics.Sprite _sprite;
    static SFML.Graphics.Text _text;

    internal static void render_sprite( Sargon.Sprite s ){
      if (target == null) return;
      var tex = s.texture.getNativeTex();
      // A file that failed to load leaves no native texture.
      if (tex == null) return;
      // A render texture shows what was drawn into it only once displayed.
      if (s.texture.isRenderTex) s.texture._rtex.Display();
      if (_sprite == null) _sprite = new SFML.Graphics.Sprite();

      IntRect r = s.subrect;
      crds2 o = s.origin_fraction;
      crds2 scale = s.draw_scale;
      _sprite.Texture = tex;
      _sprite.TextureRect = r;
      _sprite.Origin = new Vector2f( o.x * r.Width, o.y * r.Height );
      _sprite.Scale = new Vector2f( scale.x, scale.y );
      _sprite.Position = new Vector2f( s.coords.x, s.coords.y );
      _sprite.Rotation = s.rotation;
      _sprite.Color = Utility.to_sfml_color( s.color );
      target.Draw( _sprite );
      sprites_drawn++;
    }

    internal static void render_poly( Poly p ){
      if (target == null) return;
      target.Draw( p.native_shape );
    }

    #region Text
    internal static void render_text( Sargon.Text t ){
      if (target == null) return;
      if (_text == null) _text = new SFML.Graphics.Text();
      var font = Font.current.native_font_obj;
      _text.Font = font;
      _text.CharacterSize = t.characterSize;
      _text.Scale = new Vector2f( t.scale.x, t.scale.y );
      _text.FillColor = Utility.to_sfml_color( t.color );

      var lines = wrap( t.text, t.rect.w );
      float line_height = font.GetLineSpacing( t.characterSize ) * t.scale.y;
      float free_height = t.rect.h - lines.Count * line_height;
      float y = t.rect.y0;
      if (t.verticalAlign == Sargon.Text.VAlign.Center) y += free_height / 2;
      if (t.verticalAlign == Sargon.Text.VAlign.Bottom) y += free_height;

      foreach (string line in lines) {
        float free_width = t.rect.w - width( line );
        float x = t.rect.x0;
        if (t.horizontalAlign == Sargon.Text.HAlign.Center) x += free_width / 2;
        if (t.horizontalAlign == Sargon.Text.HAlign.Right) x += free_width;
        // Whole pixels keep the glyphs sharp.
        _text.Position = new Vector2f( (float)Math.Round( x ), (float)Math.Round( y ) );
        target.Draw( _text );
        y += line_height;
      }
    }

    /// <summary>
    /// Breaks at newlines, and between words where a line would grow wider than max_width. A
    /// single word wider than that keeps a line of its own.
    /// </summary>
    static List<string> wrap( string text, float max_width ){
      var lines = new List<string>();
      foreach (string paragraph in text.Split( '\n' )) {
        string line = "";
        foreach (string word in paragraph.Split( ' ' )) {
          string longer = line.Length == 0 ? word : line + " " + word;
          if (line.Length > 0 && width( longer ) > max_width) {
            lines.Add( line );
            line = word;
          }
          else line = longer;
        }
        lines.Add( line );
      }
      return lines;
    }

    /// <summary>
    /// Width on screen, scale included. Leaves s as the string of the native text, at (0, 0).
    /// </summary>
    static float width( string s ){
      _text.Position = new Vector2f( 0, 0 );
      _text.DisplayedString = s;
      return _text.FindCharacterPos( (uint)s.Length ).X;
    }
    #endregion
  }
}

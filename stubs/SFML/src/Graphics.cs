// Replaces the SFML.Net binding (not on NuGet) with the few members Sargon calls; each one hands
// on to Debian's CSFML (libcsfml-dev), declared from the C headers in /usr/include/SFML.
using System;
using System.Runtime.InteropServices;

using SFML.Window;

namespace SFML.Graphics {
  /// <summary>
  /// sfColor: one byte per channel.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Color {
    public byte R, G, B, A;
    public Color( byte r, byte g, byte b, byte a ){ R = r; G = g; B = b; A = a; }
    public static readonly Color Black = new Color( 0, 0, 0, 255 );
  }

  /// <summary>
  /// sfIntRect.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct IntRect {
    public int Left, Top, Width, Height;
    public IntRect( int left, int top, int width, int height ){ Left = left; Top = top; Width = width; Height = height; }
  }

  /// <summary>
  /// A texture made from an image file; throws when the file can't be loaded.
  /// </summary>
  public class Texture {
    internal readonly IntPtr ptr;
    internal Texture( IntPtr ptr ){ this.ptr = ptr; }
    public Texture( string filename ){
      ptr = sfTexture_createFromFile( filename, IntPtr.Zero );
      // A file that cannot be loaded throws a plain Exception in this stub, where SFML.Net throws
      // its LoadingFailedException; Font below does the same.
      if (ptr == IntPtr.Zero) throw new Exception( "Could not load texture from " + filename );
    }
    public bool Smooth { set { sfTexture_setSmooth( ptr, value ? 1 : 0 ); } }
    public Vector2u Size { get { return sfTexture_getSize( ptr ); } }

    [DllImport("csfml-graphics")] static extern IntPtr sfTexture_createFromFile( string filename, IntPtr area );
    [DllImport("csfml-graphics")] static extern void sfTexture_setSmooth( IntPtr texture, int smooth );
    [DllImport("csfml-graphics")] static extern Vector2u sfTexture_getSize( IntPtr texture );
  }

  public class RenderTexture {
    readonly IntPtr ptr;
    public RenderTexture( uint width, uint height ){
      ptr = sfRenderTexture_create( width, height, 0 );
      if (ptr == IntPtr.Zero) throw new Exception( "Could not create a render texture" );
    }
    public void Clear( Color color ){ sfRenderTexture_clear( ptr, color ); }
    public void Display(){ sfRenderTexture_display( ptr ); }
    /// <summary>
    /// Owned by the render texture.
    /// </summary>
    public Texture Texture { get { return new Texture( sfRenderTexture_getTexture( ptr ) ); } }

    [DllImport("csfml-graphics")] static extern IntPtr sfRenderTexture_create( uint width, uint height, int depthBuffer );
    [DllImport("csfml-graphics")] static extern void sfRenderTexture_clear( IntPtr renderTexture, Color color );
    [DllImport("csfml-graphics")] static extern void sfRenderTexture_display( IntPtr renderTexture );
    [DllImport("csfml-graphics")] static extern IntPtr sfRenderTexture_getTexture( IntPtr renderTexture );
  }

  public class Font : IDisposable {
    internal IntPtr ptr;
    public Font( string filename ){
      ptr = sfFont_createFromFile( filename );
      if (ptr == IntPtr.Zero) throw new Exception( "Could not load font from " + filename );
    }
    public float GetLineSpacing( uint characterSize ){ return sfFont_getLineSpacing( ptr, characterSize ); }
    public void Dispose(){
      if (ptr != IntPtr.Zero) sfFont_destroy( ptr );
      ptr = IntPtr.Zero;
    }

    [DllImport("csfml-graphics")] static extern IntPtr sfFont_createFromFile( string filename );
    [DllImport("csfml-graphics")] static extern float sfFont_getLineSpacing( IntPtr font, uint characterSize );
    [DllImport("csfml-graphics")] static extern void sfFont_destroy( IntPtr font );
  }

  public class Shader : IDisposable {
    IntPtr ptr;
    /// <summary>
    /// A null file name skips that stage.
    /// </summary>
    public Shader( string vertexShaderFilename, string fragmentShaderFilename ){
      ptr = sfShader_createFromFile( vertexShaderFilename, null, fragmentShaderFilename );
      if (ptr == IntPtr.Zero) throw new Exception( "Could not load shader from " + fragmentShaderFilename );
    }
    public void Dispose(){
      if (ptr != IntPtr.Zero) sfShader_destroy( ptr );
      ptr = IntPtr.Zero;
    }

    [DllImport("csfml-graphics")] static extern IntPtr sfShader_createFromFile( string vertexShaderFilename, string geometryShaderFilename, string fragmentShaderFilename );
    [DllImport("csfml-graphics")] static extern void sfShader_destroy( IntPtr shader );
  }

  public class ConvexShape : IDisposable {
    internal IntPtr ptr;
    public ConvexShape(){ ptr = sfConvexShape_create(); }
    public void SetPointCount( uint count ){ sfConvexShape_setPointCount( ptr, (UIntPtr)count ); }
    public void SetPoint( uint index, Vector2f point ){ sfConvexShape_setPoint( ptr, (UIntPtr)index, point ); }
    public Color FillColor { set { sfConvexShape_setFillColor( ptr, value ); } }
    public Color OutlineColor { set { sfConvexShape_setOutlineColor( ptr, value ); } }
    public float OutlineThickness { set { sfConvexShape_setOutlineThickness( ptr, value ); } }
    public void Dispose(){
      if (ptr != IntPtr.Zero) sfConvexShape_destroy( ptr );
      ptr = IntPtr.Zero;
    }

    [DllImport("csfml-graphics")] static extern IntPtr sfConvexShape_create();
    [DllImport("csfml-graphics")] static extern void sfConvexShape_destroy( IntPtr shape );
    [DllImport("csfml-graphics")] static extern void sfConvexShape_setPointCount( IntPtr shape, UIntPtr count );
    [DllImport("csfml-graphics")] static extern void sfConvexShape_setPoint( IntPtr shape, UIntPtr index, Vector2f point );
    [DllImport("csfml-graphics")] static extern void sfConvexShape_setFillColor( IntPtr shape, Color color );
    [DllImport("csfml-graphics")] static extern void sfConvexShape_setOutlineColor( IntPtr shape, Color color );
    [DllImport("csfml-graphics")] static extern void sfConvexShape_setOutlineThickness( IntPtr shape, float thickness );
  }

  public class Sprite {
    /// <summary>
    /// This stub's Sprite has no Dispose, so its native sprite is never destroyed, unlike SFML.Net,
    /// where Sprite is IDisposable; Text below is the same.
    /// </summary>
    internal readonly IntPtr ptr = sfSprite_create();
    public Texture Texture { set { sfSprite_setTexture( ptr, value.ptr, 0 ); } }
    public IntRect TextureRect { set { sfSprite_setTextureRect( ptr, value ); } }
    public Vector2f Position { set { sfSprite_setPosition( ptr, value ); } }
    public Vector2f Scale { set { sfSprite_setScale( ptr, value ); } }
    public Vector2f Origin { set { sfSprite_setOrigin( ptr, value ); } }
    public float Rotation { set { sfSprite_setRotation( ptr, value ); } }
    public Color Color { set { sfSprite_setColor( ptr, value ); } }

    [DllImport("csfml-graphics")] static extern IntPtr sfSprite_create();
    [DllImport("csfml-graphics")] static extern void sfSprite_setTexture( IntPtr sprite, IntPtr texture, int resetRect );
    [DllImport("csfml-graphics")] static extern void sfSprite_setTextureRect( IntPtr sprite, IntRect rectangle );
    [DllImport("csfml-graphics")] static extern void sfSprite_setPosition( IntPtr sprite, Vector2f position );
    [DllImport("csfml-graphics")] static extern void sfSprite_setScale( IntPtr sprite, Vector2f scale );
    [DllImport("csfml-graphics")] static extern void sfSprite_setOrigin( IntPtr sprite, Vector2f origin );
    [DllImport("csfml-graphics")] static extern void sfSprite_setRotation( IntPtr sprite, float angle );
    [DllImport("csfml-graphics")] static extern void sfSprite_setColor( IntPtr sprite, Color color );
  }

  public class Text {
    internal readonly IntPtr ptr = sfText_create();
    /// <summary>
    /// Handed on as UTF-32, so any character the font has shows.
    /// </summary>
    public string DisplayedString {
      // Only a setter in this stub; SFML.Net's DisplayedString can also be read.
      set {
        int[] utf32 = new int[value.Length + 1];
        int n = 0;
        for (int i = 0; i < value.Length; i++) {
          utf32[n++] = char.ConvertToUtf32( value, i );
          if (char.IsHighSurrogate( value[i] )) i++;
        }
        utf32[n] = 0;
        sfText_setUnicodeString( ptr, utf32 );
      }
    }
    public Font Font { set { sfText_setFont( ptr, value.ptr ); } }
    public uint CharacterSize { set { sfText_setCharacterSize( ptr, value ); } }
    public Color FillColor { set { sfText_setFillColor( ptr, value ); } }
    public Vector2f Position { set { sfText_setPosition( ptr, value ); } }
    public Vector2f Scale { set { sfText_setScale( ptr, value ); } }
    /// <summary>
    /// Where the character at index would be drawn; index = length gives the end of the string.
    /// </summary>
    public Vector2f FindCharacterPos( uint index ){ return sfText_findCharacterPos( ptr, (UIntPtr)index ); }

    [DllImport("csfml-graphics")] static extern IntPtr sfText_create();
    [DllImport("csfml-graphics")] static extern void sfText_setUnicodeString( IntPtr text, int[] str );
    [DllImport("csfml-graphics")] static extern void sfText_setFont( IntPtr text, IntPtr font );
    [DllImport("csfml-graphics")] static extern void sfText_setCharacterSize( IntPtr text, uint size );
    [DllImport("csfml-graphics")] static extern void sfText_setFillColor( IntPtr text, Color color );
    [DllImport("csfml-graphics")] static extern void sfText_setPosition( IntPtr text, Vector2f position );
    [DllImport("csfml-graphics")] static extern void sfText_setScale( IntPtr text, Vector2f scale );
    [DllImport("csfml-graphics")] static extern Vector2f sfText_findCharacterPos( IntPtr text, UIntPtr index );
  }

  /// <summary>
  /// A window with a titlebar and a close button.
  /// </summary>
  public class RenderWindow : IDisposable {
    IntPtr ptr;
    public RenderWindow( VideoMode mode, string title ){
      // Style 1 | 4 is titlebar and close only, so this stub's window cannot be resized, unlike
      // SFML.Net, whose two-argument constructor uses Styles.Default, which also includes Resize.
      ptr = sfRenderWindow_create( mode, title, 1 | 4, IntPtr.Zero );
      if (ptr == IntPtr.Zero) throw new Exception( "Could not open a window" );
    }
    public bool IsOpen { get { return ptr != IntPtr.Zero && sfRenderWindow_isOpen( ptr ) != 0; } }
    /// <summary>
    /// The upper left corner, on the desktop.
    /// </summary>
    public Vector2i Position { set { sfRenderWindow_setPosition( ptr, value ); } }
    public bool PollEvent( out Event e ){ return sfRenderWindow_pollEvent( ptr, out e ) != 0; }
    public void SetFramerateLimit( uint limit ){ sfRenderWindow_setFramerateLimit( ptr, limit ); }
    public void Clear( Color color ){ sfRenderWindow_clear( ptr, color ); }
    public void Draw( Sprite s ){ sfRenderWindow_drawSprite( ptr, s.ptr, IntPtr.Zero ); }
    public void Draw( Text t ){ sfRenderWindow_drawText( ptr, t.ptr, IntPtr.Zero ); }
    public void Draw( ConvexShape c ){ sfRenderWindow_drawConvexShape( ptr, c.ptr, IntPtr.Zero ); }
    public void Display(){ sfRenderWindow_display( ptr ); }
    public void Dispose(){
      if (ptr != IntPtr.Zero) sfRenderWindow_destroy( ptr );
      ptr = IntPtr.Zero;
    }

    [DllImport("csfml-graphics")] static extern IntPtr sfRenderWindow_create( VideoMode mode, string title, uint style, IntPtr settings );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_destroy( IntPtr renderWindow );
    [DllImport("csfml-graphics")] static extern int sfRenderWindow_isOpen( IntPtr renderWindow );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_setPosition( IntPtr renderWindow, Vector2i position );
    [DllImport("csfml-graphics")] static extern int sfRenderWindow_pollEvent( IntPtr renderWindow, out Event e );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_setFramerateLimit( IntPtr renderWindow, uint limit );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_clear( IntPtr renderWindow, Color color );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_drawSprite( IntPtr renderWindow, IntPtr sprite, IntPtr states );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_drawText( IntPtr renderWindow, IntPtr text, IntPtr states );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_drawConvexShape( IntPtr renderWindow, IntPtr shape, IntPtr states );
    [DllImport("csfml-graphics")] static extern void sfRenderWindow_display( IntPtr renderWindow );
  }
}

// Replaces the SFML.Net binding (not on NuGet) with the few members Sargon calls; each one hands
// on to Debian's CSFML (libcsfml-dev), declared from the C headers in /usr/include/SFML.
using System;
using System.Runtime.InteropServices;

namespace SFML.Audio {
  /// <summary>
  /// sfVector3f.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Vector3f {
    public float X, Y, Z;
    public Vector3f( float x, float y, float z ){ X = x; Y = y; Z = z; }
  }

  /// <summary>
  /// Samples decoded from a file; throws when the file can't be loaded.
  /// </summary>
  public class SoundBuffer {
    internal readonly IntPtr ptr;
    public SoundBuffer( string filename ){
      ptr = sfSoundBuffer_createFromFile( filename );
      if (ptr == IntPtr.Zero) throw new Exception( "Could not load sound from " + filename );
    }

    [DllImport("csfml-audio")] static extern IntPtr sfSoundBuffer_createFromFile( string filename );
  }

  public class Sound : IDisposable {
    IntPtr ptr;
    public Sound( SoundBuffer buffer ){
      ptr = sfSound_create();
      sfSound_setBuffer( ptr, buffer.ptr );
    }
    /// <summary>
    /// 0 to 100.
    /// </summary>
    public float Volume { set { sfSound_setVolume( ptr, value ); } }
    public float Pitch { set { sfSound_setPitch( ptr, value ); } }
    public bool RelativeToListener { set { sfSound_setRelativeToListener( ptr, value ? 1 : 0 ); } }
    public Vector3f Position { set { sfSound_setPosition( ptr, value ); } }
    /// <summary>
    /// sfSoundStatus 2 is sfPlaying.
    /// </summary>
    public bool Playing { get { return sfSound_getStatus( ptr ) == 2; } }
    public void Play(){ sfSound_play( ptr ); }
    public void Dispose(){
      if (ptr != IntPtr.Zero) sfSound_destroy( ptr );
      ptr = IntPtr.Zero;
    }

    [DllImport("csfml-audio")] static extern IntPtr sfSound_create();
    [DllImport("csfml-audio")] static extern void sfSound_destroy( IntPtr sound );
    [DllImport("csfml-audio")] static extern void sfSound_setBuffer( IntPtr sound, IntPtr buffer );
    [DllImport("csfml-audio")] static extern void sfSound_setVolume( IntPtr sound, float volume );
    [DllImport("csfml-audio")] static extern void sfSound_setPitch( IntPtr sound, float pitch );
    [DllImport("csfml-audio")] static extern void sfSound_setRelativeToListener( IntPtr sound, int relative );
    [DllImport("csfml-audio")] static extern void sfSound_setPosition( IntPtr sound, Vector3f position );
    [DllImport("csfml-audio")] static extern int sfSound_getStatus( IntPtr sound );
    [DllImport("csfml-audio")] static extern void sfSound_play( IntPtr sound );
  }
}

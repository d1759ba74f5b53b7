using System;
using System.Collections.Generic;

using Ur;
using SFML.Audio;

namespace Sargon {
  /// <summary>
  /// Sounds by id. Loads come from the loader's thread, plays from any. Without an audio device
  /// the sounds play silently.
  /// </summary>
  public static class Audio {
    static Dictionary<string, SoundBuffer> _buffers = new Dictionary<string, SoundBuffer>();
    /// <summary>
    /// Kept until they finish, or they would stop when collected.
    /// </summary>
    static List<Sound> _playing = new List<Sound>();
    static readonly object _lock = new object();

    /// <summary>
    /// Registers the sound under Assets.id_from_path( path ). False if it could not be loaded.
    /// </summary>
    public static bool load( string path ){
      try {
        var buffer = new SoundBuffer( path );
        lock (_lock) _buffers[Assets.id_from_path( path )] = buffer;
        return true;
      }
      catch (Exception e) {
        Debug.Log( e.Message );
        return false;
      }
    }

    /// <summary>
    /// Volume 0 to 1, pan -1 (left) to 1 (right), pitch 1 as recorded. An unknown id plays nothing.
    /// </summary>
    public static void play( string id, float volume, float pan, float pitch ){
      lock (_lock) {
        SoundBuffer buffer;
        if (!_buffers.TryGetValue( id, out buffer )) return;

        foreach (var done in _playing.FindAll( s => !s.Playing )) {
          _playing.Remove( done );
          done.Dispose();
        }

        var sound = new Sound( buffer );
        sound.Volume = Maths.choke( volume, 0f, 1f ) * 100f;
        sound.Pitch = pitch;
        // On a circle around the listener: pan 0 straight ahead, -1 and 1 at the sides.
        pan = Maths.choke( pan, -1f, 1f );
        sound.RelativeToListener = true;
        sound.Position = new Vector3f( pan, 0, -(float)Math.Sqrt( 1 - pan * pan ) );
        sound.Play();
        _playing.Add( sound );
      }
    }
  }
}

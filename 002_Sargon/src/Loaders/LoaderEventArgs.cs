/*
 * Carries one loader report to Updated handlers, and defines the attribute naming the extensions a
 * loader class handles.
 */
using System;

namespace Sargon.Loaders {
  public class LoaderEventArgs {
    public readonly Loader sender;
    public readonly LoadState state;
    public readonly float progress;
    public readonly string message;

    public LoaderEventArgs( Loader sender, LoadState state, float progress, string message ){
      this.sender = sender;
      this.state = state;
      this.progress = progress;
      this.message = message;
    }
  }

  public class SargonLoaderAttribute : Attribute {
    public readonly string[] extensions;

    public SargonLoaderAttribute (string extensions){
      // E.g. wav|ogg gives the extensions wav and ogg, without dots.
      this.extensions = extensions.Split( '|' );
    }
  }

}

/*
 * Lists a loader's stages and the handler type for its events.
 */
namespace Sargon.Loaders {
  public enum LoadState { pending, loading, success, failed }

  public delegate void LoaderEvent( LoaderEventArgs e );
}

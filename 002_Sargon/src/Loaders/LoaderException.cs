/*
 * Signals misuse of loaders, such as starting or completing one twice.
 */
using System;

namespace Sargon.Loaders {
  public class LoaderException : Exception {
    public LoaderException(string msg) : base (msg) {

    }

  }
}

/*
 * Loads asset files in the background through loader classes picked by file extension.
 * Construction maps each extension named by a SargonLoaderAttribute in this assembly to its loader
 * type. add and scanDirectory then create one loader per file with a known extension and hold it
 * as pending. execute starts every pending loader on a thread-pool thread. Each loader's Updated
 * reports move it to the completed or failed set and raise the item and progress events; once
 * nothing is pending, allTasksProcessed is raised. Files must be added before execute, since only
 * loaders pending at that moment are started.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using Ur;

namespace Sargon.Loaders {

  public class LoadManager {
    public delegate void LoadProgressDelegate( int loaded, int ofTotal, string message );
    Dictionary<string, Type> registeredLoaderClasses;

    HashSet<Loader> itemsPending;
    HashSet<Loader> itemsCompleted;
    HashSet<Loader> itemsFailed;
    int numProcessedItems { get { return itemsCompleted.Count + itemsFailed.Count; } }
    int numPendingItems { get {  return itemsPending.Count; } }

    public void registerLoader(Type t) {  _registerLoader( t );}
    public void execute() { ThreadPool.QueueUserWorkItem( new WaitCallback( _threadingWrapper ) ); }
    public void add( string path ){
      FileInfo f = new FileInfo( path );
      // Falls back to a path under the working directory when the given path does not exist as is.
      if (!f.Exists) f = new FileInfo(Directory.GetCurrentDirectory() + "\\" + path);
      if (!f.Exists) throw new NullReferenceException();
      enqueueTask( path );
    }

    public void scanDirectory( string path ){
      var dinfo = new DirectoryInfo( path );

      if (!dinfo.Exists) dinfo = new DirectoryInfo(Directory.GetCurrentDirectory() + "\\" + path);
      if (!dinfo.Exists) throw new Exception("Could not find directory!");
      Debug.Log("Scanning directory : " + dinfo.FullName);

      // Recursive; files whose extension has no loader are skipped by enqueueTask.
      var finfos = dinfo.GetFiles("*.*", SearchOption.AllDirectories);
      foreach (var f in finfos)
        enqueueTask( f.FullName );
    }

#region Ctor.
    public LoadManager () {
      findLoaders();
      itemsPending = new HashSet<Loader>();
      itemsCompleted = new HashSet<Loader>();
      itemsFailed = new HashSet<Loader>();
    }
#endregion
    #region Loader registration
    void _registerLoader ( Type t ) {
      // get the metainfo from that
      var attributes = t.GetCustomAttributes( typeof( SargonLoaderAttribute ), true );
      if (attributes.Length == 0) throw new LoaderException("You are declaring a loader " + t.Name + " but it does not have a SargonLoaderAttribute" );
        
      foreach (var a in attributes) {
        var extensions = (a as SargonLoaderAttribute).extensions;
        // Keys are compared case-sensitively, so PNG and png are separate entries, and a later
        // type for the same extension replaces the earlier one.
        foreach (var e in extensions) registeredLoaderClasses[ e ] = t;
      }
    }

    void findLoaders() {
      // find all classes that use the specification
      registeredLoaderClasses = new Dictionary<string, Type>();
      Type[] types = Assembly.GetExecutingAssembly().GetTypes();

      foreach (var t in types) {
        var attributes = t.GetCustomAttributes( typeof( SargonLoaderAttribute ), true );

        foreach (var a in attributes) {
          var extensions = (a as SargonLoaderAttribute).extensions;
          foreach (var e in extensions) registeredLoaderClasses[ e ] = t;
        }
      }
    }

    Loader getLoaderInstance( string filePath ){
      Type t;
      string extension = Path.GetExtension( filePath );
      if (string.IsNullOrEmpty( extension )) return null;
      // GetExtension keeps the dot, e.g. hero.png gives .png, which becomes the key png.
      string fileExtension = extension.Substring(1);
      if (registeredLoaderClasses.TryGetValue( fileExtension, out t )){
        // The loader type needs a constructor taking the file path as its only argument.
        return Activator.CreateInstance( t, new object[] { filePath } ) as Loader;
      }

      else {
        return null;
      }
    }

    #endregion

    
    #region Events
    public event LoadProgressDelegate whenUpdated;
    public event Action allTasksProcessed;
    public event Action<Loader> ItemLoaded;
    public event Action<Loader> ItemFailed;
    #endregion

    internal void enqueueTask( string path ){
      Loader l = getLoaderInstance( path );
      if (l != null) {
        itemsPending.Add(l);
        l.Updated += whenLoaderUpdates;
      }
    }

    void whenLoaderUpdates (LoaderEventArgs e) {
      if (e.state == LoadState.success) {
        itemsPending.Remove( e.sender );
        itemsCompleted.Add( e.sender );
        if (ItemLoaded != null) ItemLoaded(e.sender);
      }

      if (e.state == LoadState.failed){
        itemsPending.Remove(e.sender);
        itemsFailed.Add( e.sender );
        if (ItemFailed != null) ItemFailed( e.sender );
      }

      int num = numProcessedItems;
      // E.g. 3 done, 1 failed and 2 pending gives the message ( 4 of 6).
      int outOf = numProcessedItems + numPendingItems;

      if (whenUpdated != null) whenUpdated( num, outOf, " ( " + num + " of " + outOf + ")" );

      if (numPendingItems == 0) complete();
    }

    void complete () {
      // Under the frame lock, so no frame runs while the handlers make states.
      lock (SessionManager.frame_lock) if (allTasksProcessed != null) allTasksProcessed();
      // Handlers run once; a later batch needs them subscribed again.
      allTasksProcessed = null;
    }

    void _threadingWrapper (object obj) {
      // Loaders are copied out first because their completion handler removes them from
      // itemsPending while this loop runs.
      Loader[] tasks = new Loader[itemsPending.Count];
      itemsPending.CopyTo( tasks );
      for (int i = 0; i < tasks.Length; i++) tasks[i].startLoad();
      // With nothing to load no loader reports, so completion is raised here.
      if (tasks.Length == 0) complete();
    }


  }

}

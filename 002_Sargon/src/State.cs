/*
 * Base of game states: constructing one queues it with SessionManager. Each trigger callback
 * registered through register_method is also recorded, so _cleanup can unregister all of them
 * before the subclass cleanup runs.
 */
using System.Collections.Generic;

using Ur;

namespace Sargon {
  public abstract class State {
    public State (){
      // Runs before the subclass constructor body, so the state is queued before it is fully
      // built.
      SessionManager.enqueueState( this );
    }

    public void die(){
      SessionManager.remove_state( this );
    }

    #region Registration of triggers
    List<MethodDef> _my_registered_methods = new List<MethodDef>();
    struct MethodDef{
      internal readonly SimpleCall method;
      internal readonly Trigger trigger;
      internal MethodDef( Trigger trigger, SimpleCall method ){
        this.method = method;
        this.trigger = trigger;
      }
    }

    protected void register_method( Trigger trigger, SimpleCall method ){
      SessionManager.register(trigger, method);
      _my_registered_methods.Add( new MethodDef(trigger, method) );
    }

    void unregister_all_methods(){
      foreach (var d in _my_registered_methods)
        SessionManager.unregister(d.trigger, d.method);
      _my_registered_methods.Clear();
    }
    #endregion

    internal void _cleanup(){
      // Unregistering first means none of this state's callbacks stay hooked up while cleanup
      // runs.
      unregister_all_methods();
      cleanup();
    }
    internal void _initialize(){
      initialize();
    }

    protected virtual void initialize(){}
    protected virtual void cleanup(){}
  }
}

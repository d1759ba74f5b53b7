/*
 * Runs the end of a turn in this order: clear the event set, reset colony totals, let every
 * structure and then every colonist act, run each registered rule, then execute the queued events.
 * After that it rebuilds the turn log window with one label per event and starts the next day.
 * Events reach the flow through the ILogicFlow inject methods and are kept in a hash set, so the
 * same event object is held once.
 */
using Pixels.Interface;
using Pixels.Logic.GameplayEvents;
using System.Collections.Generic;
using System.Linq;
using Ur.Random;

namespace Pixels.Logic
{
    public class BasicLogicFlow : ILogicFlow
    {
        List<LogicRule> logicRules = new List<LogicRule>();

        internal ISet<GameplayEvent> eventsThisTurn = new HashSet<GameplayEvent>(); 

        public void commenceTurnEnd()
        {
            // END_TURN must run before commenceNextDay so the log window is filled before it is
            // shown.
            END_TURN();
            commenceNextDay();

            Sargon.Audio.play(Ur.Utility.GetRandom(new[] { "monster", "monster2" }), 0.65f, 0f, 1f);
        }

        private void END_TURN()
        {
            // This drops events left from the previous turn, including any injected since then.
            eventsThisTurn.Clear();

            // reset world state
            World.Colony.reset();

            // ask structures to do what they want. They fill world state regarding the effects
            foreach (var s in World.Colony.allStructures)
                s.executeTurn();

            // Colonists act after structures and after the reset, so soldiers add their defence to
            // totals that start from zero.
            foreach (var c in World.Colony.allColonists)
                c.executeTurn();

            // global rules
            foreach (var a in logicRules) a.execute();





            // execute turnt events
            foreach (var e in eventsThisTurn)
            {
                // Events run after all rules, in hash-set order. An event's execute must not
                // inject further events, because changing the set during this loop throws.
                Ur.Debug.Log("EVENT EXECUTED : " + e.getLongDescription());
                e.execute();
            }

            // A copy of the children is iterated, so the loop is not affected if die changes the
            // collection. Only labels are removed.
            foreach(var child in Interface.Interface.Instance.turnLogWindow.children.ToArray())
            {
                if (child is Pixels.Interface.Label) child.die();
            }

            // Labels start at 90, 90 and stack 60 apart, so the third event's label sits at y 210.
            int y = 90, x = 90;
            foreach (var e in eventsThisTurn)
            {
                var s = e.getLongDescription();

                Label entry = new Label(s, x, y, (int)logWindow.ScreenRect.w - 100, 120);
                y += 60;
                entry.attachToParent(logWindow); 
            }
        }
        Interface.Window logWindow
        {
            get
            {
                return Pixels.Interface.Interface.Instance.turnLogWindow;
            }
        }

        public void addRule(LogicRule rule)
        {
            logicRules.Add(rule);
        }

        private void commenceNextDay()
        {
            World.startDay();

            Pixels.Interface.Interface.Instance.turnLogWindow.show();
        }

        void ILogicFlow.injectEvents(IEnumerable<GameplayEvent> events)
        {
            // Events already in the set are ignored.
            this.eventsThisTurn.UnionWith(events);
        }

        void ILogicFlow.injectEvent(GameplayEvent evt)
        {
            this.eventsThisTurn.Add(evt);
        }

        GameplayEvent[] ILogicFlow.currentEvents
        {
            // Returns a copy, so callers cannot change the turn's set through it.
            get { return eventsThisTurn.ToArray(); }
        }

        public void unfreezePerson()
        {
            World.Colony.spawnColonist(Colonist.Occupation.colonist);
        }
    }
}

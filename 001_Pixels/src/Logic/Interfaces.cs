/*
 * Declares a turn-flow contract that takes rules and gameplay events and exposes the current
 * events, and an assignment-target contract that gains, loses, counts and lists colonists and
 * reports its tile.
 */
using System.Collections.Generic;
using Ur;

namespace Pixels.Logic {
    /* Interface <ILogicFlow>*/
    public interface ILogicFlow {
        void commenceTurnEnd();
        void addRule(LogicRule rule);
        void injectEvents(IEnumerable<GameplayEvents.GameplayEvent> events);
        void injectEvent(GameplayEvents.GameplayEvent evt);

        void unfreezePerson();
        GameplayEvents.GameplayEvent[] currentEvents { get; }
    }

    /* Interface: IAssignationTarget */
    public interface IAssignationTarget {
        void loseColonist(Colonist c);
        void gainColonist(Colonist c);
        int numColonists();
        IEnumerable<Colonist> ListColonists();
        Tile getTile();
    }
}

/*
 * Colony-wide state: all colonists with an idle subset, structures, fence segments and stored
 * resources. It also keeps per-turn totals for living space, research and defence, which reset
 * each turn and are refilled by structures, colonists and rules. Spawning a structure places it on
 * the map and rebuilds the fence. cleanup drops structures flagged destroyed and declares defeat
 * when colonists or structures run out.
 */
using Pixels.Logic.GameplayEvents;
using System.Collections.Generic;

namespace Pixels.Logic
{
    public class OverallTurnEffect
    {
        public ResourcePool colonyResourceDelta; // + or - gain of resources this turn
        public int addedLivingSpace; // more living lebensraum = more people can live on planet.

        public int addedResearch; // added research IQ

        /// <summary>
        /// Replaced with a fresh set in the constructor.
        /// </summary>
        internal HashSet<GameplayEvent> events = new HashSet<GameplayEvent>();

        public OverallTurnEffect()
        {
            colonyResourceDelta = new ResourcePool(true);
            addedLivingSpace = 0;
            events = new HashSet<GameplayEvent>();
        }

        public void addEvent(GameplayEvent evt)
        {
            events.Add(evt);
        }
    }

    public class Colony
    {
        public HashSet<Colonist> allColonists = new HashSet<Colonist>();
        public HashSet<Colonist> idleColonists = new HashSet<Colonist>();
        public HashSet<Structure> allStructures = new HashSet<Structure>();
        public List<FenceSegment> allFenceSegments = new List<FenceSegment>();

        /// <summary>
        /// Unlike the totals below, reset does not clear this, so stored resources carry over
        /// between turns.
        /// </summary>
        public ResourcePool accumulatedResources = new ResourcePool(false);

        public int totalLebensraum = 0;
        public int totalResearch = 0;
        public int totalDefense = 0;

        public Colonist spawnColonist(Colonist.Occupation type)
        {
            var c = new Colonist(this, type);
            // The colonist's constructor has already put it in the idle set. Here it joins the
            // full set.
            allColonists.Add(c);

            return c;
        }

        public Structure spawnStructure(StructureType ofType, int x, int y)
        {
            var s = Structure.Spawn(ofType);

            s.myColony = this;
            // x and y must lie inside the map.
            s.OnTile = World.Map[x, y];

            allStructures.Add(s);

            // Fence segments are rebuilt once the new structure is on its tile.
            calculateFenceSegments();

            return s;
        }

        public void destroyStructure(Structure s)
        {
            // Unlike spawnStructure, this leaves fence segments as they are and does not check for
            // defeat.
            s.OnTile = null;
            allStructures.Remove(s);
        }

        public void removeColonist(Colonist c)
        {
            allColonists.Remove(c);
            idleColonists.Remove(c);
        }

        internal void reset()
        {
            totalLebensraum = 0;
            totalResearch = 0;
            totalDefense = 0;
        }

        /// <summary>
        /// Removes destroyed structures and clears their tiles, so that marking a structure
        /// destroyed takes effect here, then checks for defeat.
        /// </summary>
        internal void cleanup()
        {
            // Tiles are cleared before RemoveWhere, because removed structures can no longer be
            // reached afterwards.
            foreach (var s in this.allStructures)
                if (s.destroyed) s.OnTile = null;

            this.allStructures.RemoveWhere(s => s.destroyed);
            checkDefeat();
        }

        internal int countColonists(Colonist.Occupation occupation)
        {
            int n = 0;
            foreach (var c in allColonists)
                if (c.MyOccupation == occupation)
                    ++n;

            return n;
        }

        private void checkDefeat()
        {
            // Both checks run, so a colony with no colonists and no structures reports defeat
            // twice.
            if (allColonists.Count == 0)
                defeat("All your colonists have died.");

            if (allStructures.Count == 0)
                defeat("All your structures have been overrrun");
        }

        private void defeat(string reason)
        {
            Ur.Debug.Log(reason);
            Interface.Interface.createMessage(reason, true);
            new DefeatState();
        }

        public void calculateFenceSegments()
        {
            // hack: recalculate every time something is built.
            World.Colony.allFenceSegments.Clear();

            // Every structure gets one segment for each adjacent tile without a structure. Two
            // neighbouring structures therefore get no segment on their shared side.
            foreach (var s in World.Colony.allStructures)
            {
                foreach (var neighbour in s.OnTile.getAdjacentTiles())
                    if (!neighbour.HasStructure)
                        World.Colony.allFenceSegments.Add(new FenceSegment(s.OnTile, neighbour));
            }
        }
    }
}

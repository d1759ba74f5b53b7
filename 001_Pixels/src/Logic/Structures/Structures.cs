/*
 * Defines the building kinds that Structure.Spawn creates, each choosing which occupations it
 * takes through accepts and what executeTurn does at the end of the day. Producers add to
 * myColony's resources, research or space by the count of assigned colonists of the right
 * occupation, so myColony must be set before executeTurn runs; the construction site and reactor
 * instead inject events through World.Logic.
 */
using Pixels.Logic.GameplayEvents;

namespace Pixels.Logic.Structures
{
    /// <summary>
    /// Technicians add a day of work each; when the work is done it becomes eventualType.
    /// </summary>
    public class ConstructionSite : Structure
    {
        public StructureType eventualType;
        int work;
        /// <summary>
        /// Set once the target is reached so ConstructionCompleteEvent is injected only once, while
        /// work keeps growing on later turns.
        /// </summary>
        bool complete;

        public ConstructionSite() : base(StructureType.constructionSite) { }

        protected override bool accepts(Colonist.Occupation occupation)
        {
            return occupation == Colonist.Occupation.technician;
        }

        internal override void executeTurn()
        {
            // E.g. two technicians against a work of 5: 2 after the first turn, 4 after the
            // second, 6 after the third, which completes it.
            work += count(Colonist.Occupation.technician);

            if (!complete && work >= GlobalConsts.getStructureConsts(eventualType).work)
            {
                complete = true;
                World.Logic.injectEvent(new ConstructionCompleteEvent(this));
            }
        }
    }

    public class HydroponicFarm : Structure
    {
        public HydroponicFarm() : base(StructureType.hydroponicFarm) { }

        protected override bool accepts(Colonist.Occupation occupation)
        {
            return occupation == Colonist.Occupation.colonist;
        }

        internal override void executeTurn()
        {
            // Each assigned colonist adds RESOURCES_PER_FARMER apples.
            myColony.accumulatedResources.changeResource(Resource.Apples, count(Colonist.Occupation.colonist) * GlobalConsts.RESOURCES_PER_FARMER);
        }
    }

    public class TechnoForge : Structure
    {
        public TechnoForge() : base(StructureType.technoForge) { }

        protected override bool accepts(Colonist.Occupation occupation)
        {
            return occupation == Colonist.Occupation.technician;
        }

        internal override void executeTurn()
        {
            myColony.accumulatedResources.changeResource(Resource.Cogs, count(Colonist.Occupation.technician));
        }
    }

    /// <summary>
    /// Technicians research here; colonists are trained into technicians (see Colonist).
    /// </summary>
    public class Laboratory : Structure
    {
        public Laboratory() : base(StructureType.laboratory) { }

        protected override bool accepts(Colonist.Occupation occupation)
        {
            // Takes colonists and technicians, but only technicians add research.
            return occupation != Colonist.Occupation.soldier;
        }

        internal override void executeTurn()
        {
            myColony.totalResearch += count(Colonist.Occupation.technician);
        }
    }

    /// <summary>
    /// Colonists are trained into soldiers here (see Colonist).
    /// </summary>
    public class Bunker : Structure
    {
        public Bunker() : base(StructureType.bunker) { }

        protected override bool accepts(Colonist.Occupation occupation)
        {
            return occupation == Colonist.Occupation.colonist;
        }
    }

    public class HabitatModule : Structure
    {
        public HabitatModule() : base(StructureType.habitatModule) { }

        /// <summary>
        /// Takes no colonists, since accepts keeps the base answer of false; each run adds
        /// SPACE_PER_HABITAT_MODULE more space.
        /// </summary>
        internal override void executeTurn()
        {
            myColony.totalLebensraum += GlobalConsts.SPACE_PER_HABITAT_MODULE;
        }
    }

    public class NuclearReactor : Structure
    {
        public NuclearReactor() : base(StructureType.nuclearReactor) { }

        /// <summary>
        /// Takes no colonists; its power comes from World.startDay, and a QuickRnd.d100 roll below
        /// 5 injects the explosion event.
        /// </summary>
        internal override void executeTurn()
        {
            if (Ur.Random.QuickRnd.d100 < 5)
                World.Logic.injectEvent(new NuclearReactorExploded(this));
        }
    }
}

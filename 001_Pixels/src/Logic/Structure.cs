using System.Collections.Generic;
using Pixels.Logic.Structures;

namespace Pixels.Logic
{
    /// <summary>
    /// A building on a tile. It holds at most three colonists; each kind says who it takes and
    /// what it does at the end of the day.
    /// </summary>
    public class Structure : IAssignationTarget
    {
        public StructureType MyType { get; private set; }
        public Colony myColony;
        public bool destroyed;
        int hits;
        Tile _onTile;

        public List<Colonist> AssignedColonists = new List<Colonist>();

        public static Structure Spawn(StructureType type)
        {
            switch (type)
            {
                case StructureType.constructionSite: return new ConstructionSite();
                case StructureType.hydroponicFarm: return new HydroponicFarm();
                case StructureType.technoForge: return new TechnoForge();
                case StructureType.laboratory: return new Laboratory();
                case StructureType.bunker: return new Bunker();
                case StructureType.habitatModule: return new HabitatModule();
                case StructureType.nuclearReactor: return new NuclearReactor();
                default: return new Structure(type);
            }
        }

        protected Structure(StructureType type)
        {
            MyType = type;
        }

        /// <summary>
        /// Setting it also sets the tile's StructureOnTile, and clears the old tile's.
        /// </summary>
        public Tile OnTile
        {
            get { return _onTile; }
            set
            {
                if (_onTile != null) _onTile.StructureOnTile = null;
                _onTile = value;
                if (_onTile != null) _onTile.StructureOnTile = this;
            }
        }

        /// <summary>
        /// The second hit destroys it.
        /// </summary>
        public void damage()
        {
            if (++hits >= 2) destroyed = true;
        }

        public string getName()
        {
            return GlobalConsts.getStructureConsts(MyType).className;
        }

        internal bool canAccomodateColonist(Colonist c)
        {
            return AssignedColonists.Count < 3 && accepts(c.MyOccupation);
        }

        protected virtual bool accepts(Colonist.Occupation occupation)
        {
            return false;
        }

        /// <summary>
        /// Counts the assigned colonists of one occupation.
        /// </summary>
        protected int count(Colonist.Occupation occupation)
        {
            return AssignedColonists.FindAll(c => c.MyOccupation == occupation).Count;
        }

        internal virtual void executeTurn()
        {
        }

        public void loseColonist(Colonist c) { AssignedColonists.Remove(c); }
        public void gainColonist(Colonist c) { AssignedColonists.Add(c); }
        public int numColonists() { return AssignedColonists.Count; }
        public IEnumerable<Colonist> ListColonists() { return AssignedColonists; }
        public Tile getTile() { return OnTile; }
    }
}

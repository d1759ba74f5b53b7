/*
 * A colonist with an occupation and an optional assignment target. Setting the assignment keeps
 * the target's colonists and the colony's idle set in step. Each turn, an unassigned soldier adds
 * firepower to defence. A colonist assigned to a Laboratory or a Bunker is released and becomes a
 * technician or a soldier. Equality, hashing and ordering all rest on a unique ID taken from a
 * static counter.
 */
using Pixels.Interface;
using Pixels.Logic.Structures;
using System;

namespace Pixels.Logic
{
    public class Colonist : IComparable<Colonist>
    {
        readonly Colony myColony;
        IAssignationTarget _workingAt;
        Occupation myOccupation;
        public readonly int uniqueID;
        /// <summary>
        /// The counter is static and shared by all colonies. It only grows, so IDs are never
        /// reused.
        /// </summary>
        static int _counter = 0;

        public Colonist(Colony colony, Occupation occupation)
        {
            // The ID is set first because Equals and GetHashCode use it, and the assignment below
            // puts the colonist into the idle hash set.
            this.uniqueID = _counter++;

            this.myColony = colony;
            MyOccupation = occupation;

            // _workingAt is still null here, so no target is told to lose the colonist. The
            // colonist is simply added to the colony's idle set.
            this.AssignedToTarget = null;
        }

        public enum Occupation
        {
            colonist = 0,
            technician = 1,
            soldier = 2
        }

        public IAssignationTarget AssignedToTarget
        {
            get { return _workingAt; }
            set
            {
                // The old target loses the colonist before the new one gains it. Setting the same
                // target again therefore calls lose and then gain on it.
                if (this._workingAt != null) _workingAt.loseColonist(this);

                this._workingAt = value;

                if (this._workingAt != null) _workingAt.gainColonist(this);

                // HashSet Add and Remove ignore duplicates and missing entries, so repeated
                // assignments keep one idle entry at most.
                if (_workingAt == null)
                    this.myColony.idleColonists.Add(this);	// assign to idle
                else
                    this.myColony.idleColonists.Remove(this);

            }
        }





        public Occupation MyOccupation
        {
            get { return myOccupation; }
            set
            {
                myOccupation = value;

            }
        }

        /// <summary>
        /// Clearing the assignment first lets the target drop the colonist. removeColonist then
        /// also takes it out of the idle set that this step joined.
        /// </summary>
        public void die()
        {
            AssignedToTarget = null;
            myColony.removeColonist(this);
        }

        int IComparable<Colonist>.CompareTo(Colonist other)
        {
            // Occupation outweighs ID while IDs differ by less than 5000. A technician with ID 3
            // against a colonist with ID 7 gives 5000 - 4 = 4996, so the result is 1 and the
            // technician sorts after. The same occupation with IDs 3 and 7 gives -1.
            return Ur.Maths.sgn((((int)this.myOccupation - (int)other.myOccupation) * 5000) + (this.uniqueID - other.uniqueID));
        }

        /// <summary>
        /// Both arrays are indexed by the occupation's number, so their order must match the enum:
        /// colonist, technician, soldier.
        /// </summary>
        public static string[] icons_frontal = new string[] { "colonist_front", "technician_front", "soldier_front" };
        public static string[] icons_iso = new string[] { "colonist_iso", "technician_iso", "soldier_iso" };

        internal void executeTurn()
        {
            // A soldier with no assignment guards the colony through the night.
            if (this.MyOccupation == Occupation.soldier && AssignedToTarget == null)
                myColony.totalDefense += GlobalConsts.GetSoldierFirepower;

            // The soldier check above runs before these conversions. A colonist who becomes a
            // soldier here adds no defence until the next turn.
            if (this.MyOccupation == Occupation.colonist)
            {
                if (AssignedToTarget != null)
                {
                    if (AssignedToTarget is Laboratory)
                    {
                        AssignedToTarget = null;
                        MyOccupation = Occupation.technician;
                    }
                }

                // The assignment is read again. After a Laboratory conversion it is null, so at
                // most one conversion happens per turn.
                if (AssignedToTarget != null)
                {
                    if (AssignedToTarget is Bunker)
                    {
                        AssignedToTarget = null;
                        MyOccupation = Occupation.soldier;
                    }
                }
            }
        }

        public override bool Equals(object obj)
        {
            Colonist c = obj as Colonist;
            if (c == null) return false;
            return c.uniqueID == this.uniqueID;
        }

        public override int GetHashCode()
        {
            return this.uniqueID;
        }

        public bool Idle
        {
            get
            {
                return AssignedToTarget == null;
            }
        }

        internal bool canAssignTo(Tile atTile)
        {
            // Valid targets are a structure that accepts this colonist, or a discoverable tile
            // when the colonist is a soldier and fewer than 3 colonists are already there.
            if (atTile.HasStructure && atTile.StructureOnTile.canAccomodateColonist(this))
                return true;

            else if (atTile.visibility == Visibility.discoverable && MyOccupation == Occupation.soldier && atTile.discoveryHandle.colonists.Count < 3)
                return true;

            return false;
        }

        /// <summary>
        /// These checks repeat canAssignTo's. If both match, the discovery handle is assigned last.
        /// If neither matches, the assignment is left unchanged.
        /// </summary>
        internal void assignToTile(Tile atTile)
        {
            if (atTile.HasStructure && atTile.StructureOnTile.canAccomodateColonist(this))
                this.AssignedToTarget = atTile.StructureOnTile;

            if (atTile.visibility == Visibility.discoverable && MyOccupation == Occupation.soldier && atTile.discoveryHandle.colonists.Count < 3)
                this.AssignedToTarget = atTile.discoveryHandle;
        }

        public string getFrontalIcon()
        {
            return icons_frontal[(int)MyOccupation];
        }
        public string getIsometricIcon()
        {
            return icons_iso[(int)MyOccupation];
        }

    }
}

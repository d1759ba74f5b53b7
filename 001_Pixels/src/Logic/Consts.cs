/*
 * Holds the constant records for each terrain, structure and resource kind, and the research state
 * of each technology. World reads StructureConsts' className and description for tile tooltips,
 * and ConstructionSite compares its accumulated work with StructureConsts.work. A Technology
 * counts as researched once advanceResearch has added up to its cost, and Utilities answers
 * researched or allowed for a Technologies id through GlobalConsts.getTechnology.
 */
using Sargon;

namespace Pixels.Logic
{
    public class TerrainConsts
    {
        public readonly string name;
        public string[] tileTextures;

        public TerrainConsts(TerrainType type, string name, Color color)
        {
            this.name = name;
        }
    }

    public class StructureConsts
    {
        public readonly string className;
        /// <summary>
        /// Technician-days of work to build it; -1 for one that is never built.
        /// </summary>
        public readonly int work;
        /// <summary>
        /// Made with allowNegative set, so subtracting from it is never clamped at zero; a store is
        /// checked against it with hasEnough and charged with subtractCost.
        /// </summary>
        public readonly ResourcePool constructionCost = new ResourcePool(true);
        public string description = "";

        public StructureConsts(StructureType type, string className, int work, Color color)
        {
            this.className = className;
            this.work = work;
        }
    }

    public class ResourceConsts
    {
        /// <summary>
        /// A texture id.
        /// </summary>
        public readonly string icon;

        public ResourceConsts(Resource resource, string name, string icon, Color color)
        {
            this.icon = icon;
        }
    }

    /// <summary>
    /// Researched once the research invested reaches its cost; only allowed ones can be chosen.
    /// </summary>
    public class Technology
    {
        public readonly Technologies ID;
        public readonly string name;
        public readonly string description;
        public readonly int cost;
        public int researchInvested;
        public bool allowed;

        public Technology(Technologies id, string name, string description, int cost)
        {
            ID = id;
            this.name = name;
            this.description = description;
            this.cost = cost;
        }

        /// <summary>
        /// E.g. cost 10 with 7 invested is false, and true after advanceResearch(3); a cost of zero
        /// is researched from the start.
        /// </summary>
        public bool researched { get { return researchInvested >= cost; } }

        public void allow()
        {
            allowed = true;
        }

        public void advanceResearch(int amount)
        {
            researchInvested += amount;
        }
    }

    public static class Utilities
    {
        public static bool Researched(Technologies tech)
        {
            return GlobalConsts.getTechnology(tech).researched;
        }

        public static bool Allowed(Technologies tech)
        {
            return GlobalConsts.getTechnology(tech).allowed;
        }
    }
}

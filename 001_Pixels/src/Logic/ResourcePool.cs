namespace Pixels.Logic
{
    /// <summary>
    /// An amount of each resource. A pool for costs and deltas may go below zero; a store stops at
    /// zero.
    /// </summary>
    public class ResourcePool
    {
        readonly bool allowNegative;
        readonly int[] amounts = new int[(int)Resource.Max];

        public ResourcePool(bool allowNegative)
        {
            this.allowNegative = allowNegative;
        }

        public int this[Resource res]
        {
            get { return amounts[(int)res]; }
        }

        public void changeResource(Resource res, int delta)
        {
            amounts[(int)res] += delta;
            if (!allowNegative && amounts[(int)res] < 0) amounts[(int)res] = 0;
        }

        /// <summary>
        /// True when every amount of the pool is covered.
        /// </summary>
        public bool hasEnough(ResourcePool pool)
        {
            for (Resource res = Resource.Apples; res < Resource.Max; res++)
                if (this[res] < pool[res]) return false;
            return true;
        }

        public void subtractCost(ResourcePool pool)
        {
            for (Resource res = Resource.Apples; res < Resource.Max; res++)
                changeResource(res, -pool[res]);
        }
    }
}

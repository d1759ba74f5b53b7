/*
 * Scouting rewards. A factory rolls one of four kinds of reward. Each kind gives a description for
 * the log and effects applied when the reward event runs. Every subclass overrides both of the
 * base members.
 */
using Ur.Random;

namespace Pixels.Logic
{
    abstract public class ScoutingReward
    {
        public static ScoutingReward createRandomReward()
        {
            // Rolls 1–2 give people, 3–5 cogs, 6 the transponder and 7–9 an angry alien. Any other
            // value returns null, which ScoutingRule treats as finding nothing.
            switch (QuickRnd.range(1, 9))
            {
                case 1:
                case 2:
                    return new FrozenPodReward();
                    
                case 3:
                case 4:
                case 5:
                    return new CogReward();
                    
                case 6:
                    return new TransponderReward();
                    
                case 7:
                case 8:
                case 9:
                    return new BadReward();
                    
                default: return null;
            }
        }

        public virtual string getDescription()
        {
            return "SOME CASH";
        }

        public virtual void applyEffects()
        {
            World.Colony.accumulatedResources.changeResource(Resource.Cogs, 2);
        }
    }

    public class FrozenPodReward : ScoutingReward
    {
        public override string getDescription()
        {
            return "some people frozen in escape pods";
        }

        public override void applyEffects()
        {
            // range is called in the loop condition, so the upper bound is rolled again on every
            // check and the number spawned varies.
            for (int i = 0; i < QuickRnd.range(1, 3); i++)
                World.Colony.spawnColonist(Colonist.Occupation.colonist);
        }



    }
    public class TransponderReward : ScoutingReward
    {
        public override string getDescription()
        {
            return "the transponder needed for long distance communication";
        }
        public override void applyEffects()
        {

        }


    }
    public class CogReward : ScoutingReward
    {
        public override string getDescription()
        {
            return "valuable resources";
        }
        public override void applyEffects()
        {
            // Adds a rolled number of cogs to the colony's stored resources.
            World.Colony.accumulatedResources.changeResource(Resource.Cogs, QuickRnd.range(1, 3));
        }

    }
    public class BadReward : ScoutingReward
    {
        public override string getDescription()
        {
            return "an angry alien";
        }
        public override void applyEffects()
        {

        }
    }


}

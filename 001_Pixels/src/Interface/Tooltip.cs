/*
 * Data for the hover tooltip: a title, a subtitle and a row of resource icons with amounts, which
 * Interface.renderTooltip draws.
 */
using System.Collections.Generic;

namespace Pixels.Interface
{
    public class Tooltip
    {
        public string largeText;
        public string smallText;

        public List<Symbol> symbols;

        public Tooltip(string largeText, string smallText)
        {
            this.largeText = largeText;
            this.smallText = smallText;
            symbols=new List<Symbol>();
        }

        /// <summary>
        /// Only amounts above zero become symbols.
        /// </summary>
        public void addSymbols(Logic.ResourcePool pool)
        {
            // Walks resources in enum order from Apples up to Max and appends, so a second call
            // duplicates the symbols; unfreezeCost yields two, Power 5 and Apples 3.
            for(Logic.Resource res=Logic.Resource.Apples; res<Logic.Resource.Max; res++)
            {
                if(pool[res]>0)
                {
                    Logic.ResourceConsts consts=GlobalConsts.getResourceConsts(res);

                    symbols.Add( new Symbol(consts.icon, pool[res]) );
                }
            }
        }

        public class Symbol
        {
            public string iconID;
            public int amount;
            /// <summary>
            /// Defaults to 0, and addSymbols never sets it.
            /// </summary>
            public int delta;

            public Symbol(string iconID, int amount, int delta=0)
            {
                this.iconID=iconID;
                this.amount=amount;
                this.delta=delta;
            }
        }
    }
}

/*
 * Registers render and tick handlers: the render handler draws nothing, and each tick only
 * increments a private counter.
 */
using Pixels.Logic;



namespace Pixels
{
	class GameLoop : Sargon.State
	{
		int tickCount=0;
		internal GameLoop ()
		{
			register_method(Sargon.Trigger.RENDER,new Sargon.SimpleCall(frame));
			register_method(Sargon.Trigger.TICK, new Sargon.SimpleCall (tick));
		}
		
		void frame ()
		{

		}
		void tick ()
		{
			tickCount++;
		}
	}
	
	
}

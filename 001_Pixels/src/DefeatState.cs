/*
 * Ends the game as soon as an input pass finds any key or button in the pressed set.
 */
namespace Pixels
{
	class DefeatState : Sargon.State
	{
		public DefeatState()
		{
			register_method(Sargon.Trigger.INPUT,new Sargon.SimpleCall(input));
		}
		
		void input()
		{
			if(Sargon.Input.state.pressed.Count>0)
			{
				exitApplication();
			}
		}
		
		void exitApplication()
		{
			Sargon.Game.terminate();
		}
	}
}

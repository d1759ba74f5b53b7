/*
 * Draws a frame-rate and sprite-count readout, top-left aligned at (20, 20), on its own canvas
 * each render.
 */
using Sargon;
using Ur;


namespace Pixels
{
	class ScreenDebug : State
	{
		Sargon.Canvas myCanvas=new Sargon.Canvas(30000.0f);
	
		public ScreenDebug()
		{
			register_method(Trigger.RENDER, new SimpleCall(render));
		}
		
		void render()
		{
			string text="FPS : "+Stats.frames_last_second.ToString()
			
			+"\nSprites : "+Stats.num_sprites.ToString();
		
			// Set before drawing so the text goes to this canvas.
			Render.canvas=myCanvas;
				
			var t=Render.textInBox(text,new Rect(20f,20f,600f,200f), true);
			
			t.horizontalAlign=Text.HAlign.Left;
			
			t.verticalAlign=Text.VAlign.Top;
		}
	}
	
	
	
}

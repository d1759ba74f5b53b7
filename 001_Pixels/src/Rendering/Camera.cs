using Ur;
using Sargon;

namespace Pixels.Rendering
{
    /// <summary>
    /// This maps Screen.w2, Screen.h2 to be the center for map coordinate 0
    /// in 2 dimensions, and uses a simple formula to translate map grid to
    /// world grid. Scale is not relevant, and is Screen.manager.scale
    /// 
    /// Cartesians become isometrics.
    /// </summary>
    public class Camera
    {
        #region Fields
        public const float FACTOR = 128;
        public float zoom = 1.0f;
		public float minZoom = 0.1f;
		public float maxZoom = 1.0f;
        public crds2 coords;
        public crds2 target;
        crds2 shalf;
        #endregion

        #region Methods
	
        public Camera ()
        {
            // The screen center is cached once here and is not updated if the screen size changes
            // later.
            shalf = new crds2(Screen.w2, Screen.h2);
            zoom = minZoom;
            target = coords = new crds2(50,50);
        }

        public crds2 project(crds3 worldCoords)
        {
            float x = worldCoords.x - coords.x;
            float y = worldCoords.y - coords.y;

            // A tile step along x moves right by FACTOR and up by FACTOR/2, which gives a 2:1
            // diamond. With zoom 1, world (1,0) relative to coords lands at +128 and -64.
            float posX = (x + y) * FACTOR * zoom;
            float posY = (y - x) * FACTOR / 2 * zoom;

            return shalf + new crds2(posX, posY);
        }

		public crds2 unproject(crds2 screenCoords)
		{
			float x = screenCoords.x;
			float y = screenCoords.y;
			float hz = (FACTOR * zoom);

			// Solves posX and posY back to x and y: upperPart = x + y and lowerPart = y - x, both
			// measured relative to coords.
			float upperPart = (x - shalf.x) / hz;
			float lowerPart = (2 * (y - shalf.y)) / hz;

			float pplusc = (upperPart - lowerPart + 2 * coords.x) / 2;
			float pminusc = upperPart - pplusc + coords.x + coords.y;

			return new crds2(pplusc, pminusc);
		}

		void doStuff()
		{
		}


		#endregion
	}
}

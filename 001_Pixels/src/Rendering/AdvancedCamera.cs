using System.Linq;
using Ur;
using Sargon;

namespace Pixels.Rendering
{
	/// <summary>
	/// An iterated camera. It has a center and an angle. This last is stored in 
	/// alpha, beta gamma.
	/// Alpha gets incremented along x forever, but y and z get pulled in between 0 an 180.
	/// Beta gets incremented (clock ocw) forever, while gamma ticks clockwise.
	/// 
	/// As an asterisk, beta and gamma can be modified through the right mouse button.
	/// 
	/// So, the meat of the class it this:
	/// 
	/// crds2 Project( three-dimensional scene coordinates (a "world") )
	/// 	-> maps true world scene coordinates into iso-screen coordinates.
	/// 	"world scene coordinates" mean a system that includes height.
	/// 	"iso-screen coordinates" mean the two-dimensional simplification of the scene,
	/// 	in which the viewer's plane is perpendicular on subject's plane. In other words,
	/// 	the system of coordinates in which everything matches two scale sizes:
	/// 	one for x, another for y, while x and y are perpendicular on the plane of the screen.
	/// 
	/// crds3 Unproject
	/// 	-> maps screen {x,y}, into 3d space {x,y,z=0}, implying that there is a maximum altitude
	/// 	definition {x,y,z=ALT} where, given an ALT, one can calculate where the map would
	/// 	intersect that specific z.
	/// 
	/// Colony should be able to extract the relevant data from the AdvancedCamera and store it in a
	/// savegame or remember it between sessions, but AdvancedCamera only needs to know about the
	/// location of itself at any specific moment in time. Same for various settings and finetunings.
	/// 
	/// All of this talk of a scene in which everything is turned to match iso coordinates becomes
	/// very cumbersome when implementing it, so here's all of the necessary maths:
	/// 
	/// The camera is located infinitely far away, + "Distance" units along the z-axis, 
	/// and points towards the center following alpha, beta and gamma (i.e. opposite the z-axis).
	/// Camera Angle is a parameter, defined by each _regime (and interpolable across regime changes) that determines the rotation
	/// matrix.
	/// 
	/// For IsoMath, z=0 is from our perspective equal to z= -zoom * numTiles * 0.5, with the unit
	/// being zoom * TILEWIDTH per tile (i.e. one tile). And {x=y=z=0} is eqivalent to the center
	/// of the map, by definition.
	/// 
	/// Across distance steps, the projection matrix scales proportionately. 
	/// </summary>
	class AdvancedCamera
	{
		#region Constants

		// contextual constants
		public const float MAX_INCLINE = 45f;

		const float SCALE_FACTOR = 0.01f;

		const float DISTANCE = 60;
		const float FOV = 85;
		#endregion

		#region Public Members

		public enum Types { Normal, SkyEye, ShotSelection, Count };

		#endregion

		#region Members

		// spherical coordinates
		crds3 _angles;
		crds3 _center;

		float _scale;

		float _distance;
		float _fov = FOV;

		// delta movements per tick
		crds3 _delta;
		crds3 _torque;
		float _dscale;
		float _ddist;
		public float _dfov;

		// constraints
		float _minscale;
		float _maxscale;
		float _mindist;
		float _maxdist;

		// for unprojecting
		NMatrix _rotmatrix;
		crds3 _offset;
		crds3 _eye;

		// and now for something
		// completely different
		internal crds3 target_coords = new crds3();
		internal crds3 rotation_constraints_lo = new crds3();
		internal crds3 rotation_constraints_hi = new crds3();
		internal float target_scale = 1.0f;
		internal float alacrity = 0.36f;

		public CameraRegime currentRegime;
		#endregion

		#region Regime Handling

		CameraRegime[] _regimes;

		#endregion

		#region External Stuff

		/// <summary>
		/// Projects a world coordinates into a screen coordinates,
		/// </summary>
		public crds3 project(float x, float y, float z)
		{
			return project(new crds3(x, y, z));
		}

		/// <summary>
		/// Unprojects the screen, pretending the screen scene is a plane at z_plane.
		/// </summary>

		#region Semi Public Stuff

		public crds3 unproject(crds2 screenCoords, float z_plane)
		{
			return intersectHorizontalPlane(screenCoords, z_plane);
		}

		public crds3 Target
		{
			get { return target_coords; }
			set { target_coords = value; }
		}

		/// <summary>
		/// The time argument is ignored. Only the projection cache is refreshed.
		/// </summary>
		public void advanceTime(float time)
		{
			prepare_frame();
		}

        public crds3 Angles
        {
            get
            {
                return _angles;
            }
        }

		/// <summary>
		/// Target angle. Setting this will interpolate _angles into the new position every frame.
		/// </summary>
		internal crds3 target_angles
		{
			get
			{
				return currentRegime.Angles;
			}
			set
			{
				currentRegime.Angles = value;
			}
		}

		/// <summary>
		/// Target distance of the camera from the (0,0,0).
		/// </summary>
		internal float target_distance
		{
			get
			{
				return currentRegime.Distance;
			}
			set
			{
				currentRegime.Distance = value;
			}
		}

		internal float target_fov
		{
			get
			{
				return currentRegime.FOV;
			}
			set
			{
				currentRegime.FOV = value;
			}
		}

		internal float zoom
		{
			get
			{
				// The eye sits at the focal length, so zoom is that length over half the screen
				// width. It is 1 when the fov is 90.
				return _eye.z / Screen.w2;
			}
		}

		/// <summary>
		/// Distance from camera, plus torque. If translation were linear, it
		/// would be equal to target_distance.
		/// </summary>
		internal float distance
		{
			get
			{
				return _distance + _ddist * Game.interpolation;
			}
		}

		/// <summary>
		/// Current attention coordinates. This funtion is all that is needed to paint the scene.
		/// </summary>
		public crds3 center
		{
			get
			{
				return  _center + _delta * Game.interpolation;
			}
		}

		internal void set_distance_constraints(float lo, float hi)
		{
			_mindist = lo;
			_maxdist = hi;
		}

		internal void set_scale_constraints(float lo, float hi)
		{
			_minscale = lo;
			_maxscale = hi;
		}

        /// <summary>
        /// Makes the _current camera position equal the _target position,
        /// avoiding any _regime transitions that normally take place.
        /// </summary>
        internal void jump()
        {
            // Snaps every value to its target and zeroes all the velocities, so the next tick
            // starts with no leftover motion.
            _center = target_coords;
            _angles = target_angles;
            _scale = target_scale;
            _distance = target_distance;
            _fov = target_fov;

            _torque = crds3.zero;
            _delta = crds3.zero;
            _dscale = 0;
            _ddist = 0;
            _dfov = 0;
        }


        #endregion

        #endregion

        #region Methods

        public AdvancedCamera()
        {
            init();
        }

        /// <summary>
        /// Constructs with sane values.
        /// </summary>
        public void init()
		{
			// Rotation is unbounded until initRegimes below selects a regime and replaces these
			// limits.
			rotation_constraints_lo.set(float.MinValue, float.MinValue, float.MinValue);
			rotation_constraints_hi.set(float.MaxValue, float.MaxValue, float.MaxValue);

			initRegimes();

			_minscale = 1.0f;
			_maxscale = 10f;

			_mindist = 1.0f;
			_maxdist = 1000.0f;

			// force values
			target_scale = _scale = 10;
		}

		/// <summary>
		/// Projects a world coordinate into iso-screen coordinates
		/// </summary>
		crds3 project(crds3 world)
		{
			if (_rotmatrix == null)
				prepare_frame();

			crds3 result = crds3.zero;
			// Uses the same interpolated center as the center property, so drawing between ticks
			// lines up with unprojection.
			crds3 cen = _center + _delta * Game.interpolation;
			float sca = _scale + _dscale * Game.interpolation;

			crds3 EYE = _eye;
			crds3 WHERE = cen + _offset;
			crds3 TRANSFORMED = (crds3)(_rotmatrix * (world - WHERE));

			// Perspective divide: a point's offset from the eye is scaled by EYE.z /
			// TRANSFORMED.z, so nearer points spread further from the screen center. A point with
			// TRANSFORMED.z of zero divides by zero.
			result.x = Screen.w2 + (TRANSFORMED.x - EYE.x) * (EYE.z / TRANSFORMED.z);
			result.y = Screen.h2 + (TRANSFORMED.y - EYE.y) * (EYE.z / TRANSFORMED.z);
			// The z of the result is the interpolated scale times SCALE_FACTOR; it never depends on
			// the point's depth.
			result.z = sca * SCALE_FACTOR;

			return result;
		}

		/// <summary>
		/// Projects a screen coordinate into a world coordinate for a given world
		/// coordinate. It is therefore useful to unproject the coordinates of
		/// a mouse click onto an object space.
		/// </summary>
		crds3 intersectHorizontalPlane(crds2 rayScreen, float worldZ)
		{
			if (_rotmatrix == null)
				prepare_frame();

			crds3 WHERE = center + _offset;
			crds3 EYE = _eye;

			/* described as two little right triangles.  
			 * 
			 *   EYE
			 *    x
			 *    |\
			 *    | \
			 *    |  \           +WHERE
			 *    |___\          +- - -+
			 *    |TRLL\_________| TRPT |        
			 * EYE.Z   |\          |\    \
			 *    |	| \         |	\    \
			 *    |	|  \        |	 \    \
			 *    |	|___\       |___\    \
			 *    |  |world\_____|TARGET\____\
			 *    |  |  .z |     |   .z  |    screen
			 * 
			 * - TRLL: from eye to TARGET
			 * - TRPT: from world to TARGET
			 *  
			 * TRLL and TRPT are proportional:
			 * 
			 * TRLL      EyeZ      TRLL.x      EyeZ * TRPT.x
			 * ---- = -------- = --------- = ---------------
			 * TRPT   TARGET.z   TARGET.x       TARGET.z
			 * 
			 * TRPT is the product of TRLL * TARGET.z / EyeZ
			 * 
			 * In addition, the TRPT.z = worldZ - world.z and TARGET = screen
			 * 
			 * And finally, what we're looking for for Unprojection is the
			 * TRLL = TRPT * EyeZ / targetZ
			 * 
			 * In all cases, the value of focus.z is subtracted from the
			 * equation, and then compensated for, since the sum and substractions
			 * operate on different planes (z = 0 and z = focus.z)
			 */

			crds3 SL = new crds3
					(
						rayScreen.x - Screen.w2,
						rayScreen.y - Screen.h2,
						EYE.z
					) * (1.0f / EYE.z);

			// The screen ray is built in camera space; the inverse of the rotation brings it back
			// into world space before it meets the plane.
			SL = (crds3)(_rotmatrix.inverse3x3() * SL);

			SL.normalize();
			// s is how far along the ray the plane z = worldZ lies. A ray parallel to the plane
			// (SL.z of zero) gives an infinite s.
			float s = (worldZ - WHERE.z) / SL.z;

			return WHERE + SL * s;
		}

		/// <summary>
		/// By incrementing certain critical values as a function of their
		/// difference to their target, generates a smooth "Torque" based
		/// movement, which gets rid of the canned look of frame by frame
		/// screen refreshing.
		/// 
		/// For now, it should be noted that _torque in _angles is
		/// treated slighly differently. _angles is constrained afterwards.
		/// 
		/// It assumes time passes at the rate of frames. torque is fined
		/// out by multiplying it by the alacrity, or "slowdown factor".
		/// </summary>
		public void tick()
		{
			// Constraints for _angles
			target_angles = new crds3(
							Maths.choke(target_angles.x, rotation_constraints_lo.x, rotation_constraints_hi.x),
							Maths.choke(target_angles.y, rotation_constraints_lo.y, rotation_constraints_hi.y),
							Maths.choke(target_angles.z, rotation_constraints_lo.z, rotation_constraints_hi.z)
							);

			target_scale = Maths.choke(target_scale, _minscale, _maxscale);
			target_distance = Maths.choke(target_distance, _mindist, _maxdist);

			_center += _delta;
			// The approach is geometric and never lands on the target exactly, so it is snapped
			// once it is within 0.01 units (0.0001 squared).
			if (_center.dist_squared(target_coords) < 0.0001f)
				_center = target_coords;

			_angles += _torque;
			if (_angles.dist_squared(target_angles) < 0.0001f)
				_angles = target_angles;

			_scale += _dscale;
			_distance += _ddist;
			_fov += _dfov;

			// Each tick closes a fixed fraction of the remaining gap. With alacrity 0.36 the
			// center moves 0.36 * 0.7 = 0.252 of the way, so about a quarter of the distance is
			// covered per tick and the target is only approached, never reached exactly.
			_delta = (target_coords - _center) * alacrity * 0.7f;
			_dscale = (target_scale - _scale) * alacrity;
			_ddist = (target_distance - _distance) * alacrity;
			_dfov = (target_fov - _fov) * alacrity;

			// Only growth is capped; a shrinking scale step has no lower limit.
			if (_dscale > 10) 
				_dscale = 10;

			_torque = (target_angles - _angles) * alacrity;

			
		}

		/// <summary>
		/// In peparation of render a frame, we prepare the rotation matrix
		/// and offset cache. It is advisable to prepare the frame after tick.
		/// 
		/// if OpenGL provides unprojection, this method is obsolete.
		/// </summary>
		public void prepare_frame()
		{
			crds3 ang = (_angles + _torque * Game.interpolation);
			// ang.x is flipped here, and theta below flips it back, so the offset uses the
			// unflipped incline.
			ang.x = 180 - ang.x;		// reverse orientation because the world is upside down.
			float COSX = Maths.cos(ang.x);
			float COSY = Maths.cos(ang.y);
			float COSZ = Maths.cos(ang.z);
			float SINX = Maths.sin(ang.x);
			float SINY = Maths.sin(ang.y);
			float SINZ = Maths.sin(ang.z);

			NMatrix xr = new NMatrix(3, 3);
			xr.setup(new float[]{	1.0f,  0.0f,    0.0f,
									0.0f,  COSX,  -SINX,
									0.0f,  SINX,   COSX });

			NMatrix yr = new NMatrix(3, 3);
			yr.setup(new float[]{	COSY,  0.0f,   SINY,
									0.0f,  1.0f,   0.0f,
									-SINY, 0.0f,   COSY });

			NMatrix zr = new NMatrix(3, 3);
			zr.setup(new float[] {	COSZ,  -SINZ,  0.0f,
									SINZ,   COSZ,  0.0f,
									0.0f,   0.0f,  1.0f });

			// The order matters: zr is applied to the vector first, then yr, then xr. Swapping the
			// factors changes the view.
			_rotmatrix = xr * yr * zr;

			// update _offset
			float d = _distance + _ddist * Game.interpolation;
			float lambda = ang.z;
			float theta = 180 - ang.x;

			float COSTHETA = Maths.cos(theta);
			float COSLAMBDA = Maths.cos(lambda);
			float SINLAMBDA = Maths.sin(lambda);
			float SINTHETA = Maths.sin(theta);

			// Puts the camera d units from the center along the direction given by incline theta
			// and heading lambda.
			_offset = new crds3(-SINLAMBDA * SINTHETA, -COSLAMBDA * SINTHETA, COSTHETA) * d;
			// Focal length in pixels: half the screen width divided by tan(fov/2). With an fov of
			// 90 this equals Screen.w2.
			_eye = new crds3(0, 0, Screen.w2 * (1f / Maths.tan(_fov / 2)));
		}

        #endregion

        #region Regime stuff

        /// <summary>
        /// The _regime mode changes constraints and behavior such that we can move
        /// our point of view across three basic _regimes: being in the thick of it,
        /// a radar like view that removes height coordinates, and what is most like a
        /// mouse tooltip, which is a zoom of the size of the _current level with 45 incline
        /// by default.
        /// </summary>
        /// <param name="t"></param>
        public void selectRegime(Types t)
        {
            currentRegime = _regimes[(int)t];
            // y rotation is locked at 0 and z is left open. The x incline is bounded by the
            // regime.
            rotation_constraints_hi = new crds3(currentRegime.MaxIncline, 0, int.MaxValue);
            rotation_constraints_lo = new crds3(currentRegime.MinIncline, 0, int.MinValue);
        }

        private void initRegimes()
        {
            _regimes = new CameraRegime[(int)Types.Count];

            _regimes[(int)Types.Normal] = new CameraRegime();
            _regimes[(int)Types.Normal].setParameters(FOV, 40, 30, 50, 0, 13, 0, MAX_INCLINE);

            _regimes[(int)Types.SkyEye] = new CameraRegime();
            _regimes[(int)Types.SkyEye].setParameters(FOV, DISTANCE, 50, 80, 0, 2, 0, 80);

            _regimes[(int)Types.ShotSelection] = new CameraRegime();
            _regimes[(int)Types.ShotSelection].setParameters(FOV, DISTANCE, 30, 80, 0, 0, 0, MAX_INCLINE);

            selectRegime(Types.Normal);
        }

        #endregion
    }

    public class CameraRegime
    {
        #region Defaults

        float distMin = 10;
        float distMax = 100;
        float max_incline = 45;
        float min_incline = 0;

        float defaultFOV = 80;
        float defaultDistance = 50;
        crds3 defaultAngles;

        #endregion

        #region Don't set these directly as they are raw!! Use properties!
        private float _distance;
        float fov;
        crds3 angles;

        #endregion

        #region Methods

        #region Fill and reset

        public void reset()
        {
            FOV = defaultFOV;
            Distance = defaultDistance;
            Angles = defaultAngles;
        }

        #endregion

        #endregion

        #region Constructors

        public CameraRegime()
        {
        }

        #endregion

        #region Properties

        public float FOV
        {
            get { return fov; }
            set { fov = value; }
        }

        public float Distance
        {
            get { return _distance; }
            // Distance is always clamped to this regime's range, including when reset() assigns
            // the default distance.
            set { _distance = Maths.choke(value, distMin, distMax); }
        }

        public crds3 Angles
        {
            get { return angles; }
            set { angles = value; }
        }

        public float MaxIncline
        {
            get
            {
                return max_incline;
            }
        }

        public float MinIncline
        {
            get
            {
                return min_incline;
            }
        }
        #endregion

        public void setParameters(float FOV, float distance, float distanceMin, float distanceMax, float defaultTheta, float defaultPhi, float minIncline, float maxIncline)
        {
            defaultFOV = FOV;
            defaultDistance = distance;

            // The limits are set before reset(), so the default distance is clamped against the
            // new range and not the old one.
            distMax = distanceMax;
            distMin = distanceMin;
            max_incline = maxIncline;
            min_incline = minIncline;

            // Packed as (phi, 0, theta). x carries the incline, which selectRegime later
            // constrains, and z carries the heading.
            defaultAngles = new crds3(defaultPhi, 0, defaultTheta);
            reset();
        }
    }
}

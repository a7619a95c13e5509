/*
 * Turns the first touch into object-level events. When a touch begins, it picks a Collider2D
 * within touchArea of the world point and reports a press. While the touch moves, it reports
 * holding with the position. When the touch ends, it reports a release, plus an execute if the
 * same collider is still under the finger. The pressed collider is kept in col across frames, and
 * activeMouse pauses all of this, which Scene uses during animations.
 */
using UnityEngine;

namespace AlmeVik
{
	public sealed class TouchHandle:MonoBehaviour 
	{
		//delegate
		public delegate void TouchPress (GameObject go);
		public delegate void TouchHolding (GameObject go,Vector3 pos);
		public delegate void TouchMoving (Vector3 pos);
		public delegate void TouchRelease (GameObject go);
		public delegate void TouchExecute (GameObject go);

		//events
		public event TouchPress onTouchPress;
		public event TouchHolding onTouchHolding;
		public event TouchMoving onTouchChangePosition;
		public event TouchRelease onTouchRelease;
		public event TouchExecute onTouchExecute;

		//active state
		private bool isActive = true;

		//required parameters
		private Collider2D col;
		private Collider2D newcol;

		public float touchArea;

		/// <summary>
		/// Instance of & 
		/// all touches from input
		/// </summary>
		public static TouchHandle instance;
	
		/* for efficient: 
		 * Camera - camera that shooting the event
		 * touches - touch events
		 * converted3D - for detecting position camera -> world point
		 * converted2D - change from converted3D and define the circle detecting area
		 */
		private Camera mainCam;
		private Touch[] touches;
		private Vector3 converted3D;
		private Vector2 converted2D;

		void Awake()
		{
			Debug.Log ("bach bach bach");

			instance = this;
			mainCam = Camera.main;

			// An empty listener, so the position event raised every frame always has a subscriber.
			onTouchChangePosition += dummyListener;
		}
	
		// Update is called once per frame
		void Update () 
		{
			if (isActive) 
			{
				// Only touches[0] is read; any other fingers are ignored.
				if ((touches = Input.touches).Length > 0) 
				{
					converted3D = mainCam.ScreenToWorldPoint (touches[0].position);
					onTouchChangePosition(converted3D);
					converted2D = new Vector2 (converted3D.x, converted3D.y);
					

					if (touches[0].phase == TouchPhase.Began) 
					{
						if( (col = Physics2D.OverlapCircle (converted2D,touchArea)) != null )
							onTouchPress(col.gameObject);

					} 
					else if (touches[0].phase == TouchPhase.Moved) 
					{
						// z is zeroed so a dragged object stays on the 2D plane instead of taking
						// the camera's depth.
						converted3D.z = 0;

						if(col != null)
							onTouchHolding(col.gameObject,converted3D);
					} 
					else if (touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled) 
					{
						if(col != null)
						{
							onTouchRelease(col.gameObject);
							// Example: press on A, drag away, lift over B; A gets a release but no
							// execute.
							if( (newcol = Physics2D.OverlapCircle (converted2D,touchArea)) != null && newcol == col )
							{
								onTouchExecute(newcol.gameObject);
								newcol = null;
							}
							col = null;
						}
					}
				}
				else if(col != null)
				{
					// If the touches vanish without an Ended phase, the held object still gets its
					// release.
					onTouchRelease(col.gameObject);
					col = null;
				}
			}
		}

		public void activeMouse(bool active)
		{
			// While inactive, Update skips everything, so a touch held across the pause keeps its
			// col.
			isActive = active;
		}

		public bool isMouseActive
		{
			get { return isActive; }
		}

		private void dummyListener(Vector3 pos)
		{

		}
	}
}

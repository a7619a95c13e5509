/*
 * Sets the camera aspect and screen orientation from a chosen mode, then drives scene switching.
 * Animating activates the incoming Scene, records it as current, and raises events that each Scene
 * filters to play its in or out animation. Escape raises a back request for the current scene, and
 * the Scene itself decides what happens.
 */
using UnityEngine;

namespace AlmeVik{
	public enum ScreenMode
	{
		HORIZONTAL_16_9,VERTICAL_16_9,
		HORIZONTAL_16_10,VERTICAL_16_10,
		HORIZONTAL_4_3,VERTICAL_4_3,
		HORIZONTAL_800_480,VERTICAL_800_480
	}
	
	public sealed class SceneHandle:MonoBehaviour
	{
		//////REQUIRED
		//singleton instance
		public static SceneHandle instance;
		
		//camera's scale;
		public ScreenMode screenMode;
		
		//current scene
		private Scene current;
		public Scene startscene;
		
		//////DELEGATE
		public delegate void AnimatedIn(Scene request);
		public delegate void AnimatedOut(Scene request);
		public delegate void BackButton(Scene request);
		
		
		
		//////EVENTS
		public event AnimatedIn requestAnimatedIn;
		public event AnimatedOut requestAnimatedOut;
		public event BackButton requestBackButton;
		
		// Use this for initialization
		void Awake () 
		{
			instance = this;

			// Aspect is width over height: HORIZONTAL_16_10 gives 16/10 = 1.6, and each vertical
			// mode uses the reciprocal, such as 10/16 = 0.625 or 480/800 = 0.6.
			switch(screenMode)
			{
			
			case ScreenMode.HORIZONTAL_16_10:
				Camera.main.aspect = 1.6f;
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				break;
			case ScreenMode.VERTICAL_16_10:
				Camera.main.aspect = 0.625f;
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			case ScreenMode.HORIZONTAL_16_9:
				Camera.main.aspect = 16f/9f;
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				break;
			case ScreenMode.VERTICAL_16_9:
				Camera.main.aspect = 0.5625f;
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			case ScreenMode.HORIZONTAL_4_3:
				Camera.main.aspect = 4f/3f;
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				break;
			case ScreenMode.VERTICAL_4_3:
				Camera.main.aspect = 0.75f;
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			case ScreenMode.HORIZONTAL_800_480:
				Camera.main.aspect = 800f/480f;
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				break;
			case ScreenMode.VERTICAL_800_480:
				Camera.main.aspect = 0.6f;
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			}


		}
		
		/// <summary>
		/// Passing null as the outgoing scene means only the start scene animates in.
		/// </summary>
		void Start () 
		{
			//Call first scene
			Animating(startscene,null);
		}

		void Update () 
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// Only the scene recorded by the latest Animating call receives the back request.
				requestBackButton(current);
			}
		}
		
		
		//////ANIMATING
		//Animating:
		//		request '_in' and '_out' animating
		public void Animating(Scene _in,Scene _out)
		{
			// The scene is activated before its event is raised, because Scenes switch themselves
			// off after setup and an inactive Animator would not play.
			_in.gameObject.SetActive (true);
			current = _in;
			requestAnimatedIn(_in);
			// _out is null at startup, so no out animation is requested then.
			if(_out != null)
				requestAnimatedOut(_out);
		}
	}
}

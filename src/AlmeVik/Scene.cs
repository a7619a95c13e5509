using UnityEngine;

namespace AlmeVik{
	/// <summary>
	/// Base for one screen; needs an Animator whose clips call the AnimatedIn/Out Start/End methods
	/// as animation events.
	/// </summary>
	public abstract class Scene : MonoBehaviour {
	
		//Animator
		private Animator _animator;
		
		//Animator ID
		private int animatedInID;
		private int animatedOutID;
		
		//Animator name
		public string animatedInName;
		public string animatedOutName;
		
		//who was opening this scene
		public Scene previous;
		//who was opened by this scene
		public Scene next;
		
		//Call when unity start animate in
		public abstract void OnAnimatedInStart();
		//Call when unity end animate in
		public abstract void OnAnimatedInEnd();
		//Call when unity start animate out
		public abstract void OnAnimatedOutStart();
		//Call when unity end animate out
		public abstract void OnAnimatedOutEnd();
		
		
		//////LIFE CYCLE
		void Awake()
		{
			_animator = GetComponent<Animator> ();
			// Hashes are taken once in Awake, so changing the state names at runtime has no
			// effect.
			animatedInID = Animator.StringToHash(animatedInName);
			animatedOutID = Animator.StringToHash(animatedOutName);
			
			// Kept off until a transition is requested, so the screen shows no animation while
			// idle.
			_animator.enabled = false;
		}
		
		void Start()
		{
			//Add listener
			SceneHandle.instance.requestAnimatedIn += _whenNeedAnimatedIn;
			SceneHandle.instance.requestAnimatedOut += _whenNeedAnimatedOut;
			SceneHandle.instance.requestBackButton += _whenNeedBackButton;

			// Subscribes first, then hides itself; an override that keeps the object active must
			// still subscribe this way.
			initDone ();
		}

		protected virtual void initDone()
		{
			// Every scene starts hidden; SceneHandle re-enables the one it shows.
			gameObject.SetActive (false);
		}
		
		
		
		//////LISTENER
		//_whenNeedAnimatedIn:
		//		Check if it is what scene that request,
		//if yes, calling AnimatedIn()
		private void _whenNeedAnimatedIn(Scene whatscene)
		{
			// All scenes get every request, so each filters for itself.
			if(whatscene == this)
			AnimatedIn ();
		}
		
		//_whenNeedAnimatedOut:
		//		Check if it is what scene that request,
		//if yes, calling AnimatedOut()
		private void _whenNeedAnimatedOut(Scene whatscene)
		{
			if(whatscene == this)
			AnimatedOut ();
		}
		
		//_whenNeedBackButton:
		private void _whenNeedBackButton(Scene whatscene)
		{
			if(whatscene == this)
				BackButton();
		}
		
		
		
		//////ANIMATED
		//AnimatedIn:
		//		deactive touching handler
		//		active animation 'in'
		private void AnimatedIn()
		{
			// Touch stays off for the whole transition and is turned back on only by the
			// end-of-animation events.
			TouchHandle.instance.activeMouse(false);
			_animator.enabled = true;
			_animator.Play(animatedInID);

		}
		
		//AnimatedOut:
		//		deactive touching handler
		//		active animation 'out'
		private void AnimatedOut()
		{
			TouchHandle.instance.activeMouse(false);
			_animator.enabled = true;
			_animator.Play(animatedOutID);
	
		}
		
		
		
		//////CALL HANDLE FROM ANIMATOR
		//AnimatedInStart:
		//		call next method
		//		note: we don't call any 'activeMouse' because we need sure
		//	that there is no changes until animate completely
		private void AnimatedInStart()
		{
			Debug.Log ("fsdf");
			OnAnimatedInStart ();
		}
		
		//AnimatedInEnd:
		//		active touching handler
		//		deactive animator
		//		call next method
		private void AnimatedInEnd()
		{
			// If the animation never fires this event, touch stays disabled for good.
			TouchHandle.instance.activeMouse(true);
			_animator.enabled = false;


			OnAnimatedInEnd ();
		}
		
		//AnimatedOutStart:
		//note: we don't call any 'activeMouse' because we need sure
		//	that there is no changes until animate completely
		private void AnimatedOutStart()
		{
			
			OnAnimatedOutStart ();
		}
		
		//AnimatedOutEnd:
		//		active touching handler
		//		deactive animator
		//		call next method
		private void AnimatedOutEnd()
		{
			TouchHandle.instance.activeMouse(true);
			_animator.enabled = false;
			
			OnAnimatedOutEnd ();

			//turn off this scene
			gameObject.SetActive(false);
		}
		
		
		//////BUTTON HANDLE
		//handle Back insteads of escape button
		public virtual void BackButton()
		{
			// With no previous scene, Back on this screen closes the app.
			if(previous == null)
			{
				//if set home empty, quit application
				Application.Quit();
			}
			else
			{
				//else back to home scene
				SceneHandle.instance.Animating(previous,this);
			}
		}

		public virtual void NextButton()
		{
			// A null next does nothing.
			if (next != null) {
				SceneHandle.instance.Animating (next, this);
			}
		}
	}
}

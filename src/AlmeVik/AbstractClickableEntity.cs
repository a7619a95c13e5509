/*
 * Base for touchable scene objects: Awake runs the subclass's init, and Start subscribes to the
 * four TouchHandle touch events. Each event is passed on to the matching abstract handler only
 * when the touched GameObject is this one.
 */
using UnityEngine;


namespace AlmeVik{
	public abstract class AbstractClickableEntity : MonoBehaviour {

		protected abstract void init();
		
		public abstract void onPress();
		public abstract void onHold(Vector3 where);
		public abstract void onRelease();
		public abstract void onExecute();
		
		void Awake ()
		{
			init();
		}
		
		/// <summary>
		/// Subscribing here relies on TouchHandle.instance already having been assigned in its
		/// Awake.
		/// </summary>
		void Start()
		{
			//Add listener
			TouchHandle.instance.onTouchPress += _whenTouchPress;
			TouchHandle.instance.onTouchHolding += _whenTouchHold;
			TouchHandle.instance.onTouchRelease += _whenTouchRelease;
			TouchHandle.instance.onTouchExecute += _whenTouchExecute;
		}
		
		private void _whenTouchPress(GameObject go)
		{
			// Every entity hears every touch, so this check keeps other objects from reacting.
			if(go == gameObject)
				onPress();
		}
		
		private void _whenTouchHold(GameObject go,Vector3 pos)
		{
			if(go == gameObject)
				onHold(pos);
		}
		
		private void _whenTouchRelease(GameObject go)
		{
			if(go == gameObject)
				onRelease();
		}
		
		private void _whenTouchExecute(GameObject go)
		{
			if(go == gameObject)
				onExecute();
		}
	}
}

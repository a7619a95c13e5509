using UnityEngine;

namespace AlmeVik{
	/// <summary>
	/// Subclass hooks only: press starts, each move continues and release finishes a drag; the
	/// object itself is never moved here.
	/// </summary>
	public abstract class ButtonHold : AbstractClickableEntity {
		private Transform tf;
		private BoxCollider2D chooseArea;
		
		//original position of this object
		private Vector3 originalPos;
		
		public abstract void prepare();
		public abstract void startdrag();
		public abstract void onDragging();
		public abstract void finishdrag();
		
		protected override void init()
		{
			//Ready to init
			tf = transform;
			chooseArea = GetComponent<BoxCollider2D>();
			prepare();
			// Taken after prepare(), so any position change made in prepare() becomes the
			// remembered original.
			originalPos = tf.position;
		}
		
		//When user touch object
		public override void onPress()
		{
			startdrag();
		}
		
		//When user moving after touch
		public override void onHold(Vector3 where)
		{
			// The touch position is ignored; subclasses that need it must read it themselves.
			onDragging();
		}
		
		//When user release
		public override void onRelease()
		{
			finishdrag();
		}
		
		//when user touch and release on the same object
		public override void onExecute()
		{
		}
	}
}

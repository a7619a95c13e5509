using UnityEngine;

namespace AlmeVik{
	/// <summary>
	/// Fires run() on touch-down, not on release, so a tap that slides off the object still counts.
	/// </summary>
	public abstract class ButtonOneClick : AbstractClickableEntity {
		
		public abstract void prepare();
		public abstract void run();
		
		protected override void init()
		{
			//Ready to init
			prepare();
		}
		
		//When user touch object
		public override void onPress()
		{
			run();
		}
		
		//When user moving after touch
		public override void onHold(Vector3 where)
		{
		}
		
		//When user release
		public override void onRelease()
		{
			
		}
		
		//when user touch and release on the same object
		public override void onExecute()
		{
		}
	}
}

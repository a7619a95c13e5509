using UnityEngine;
using System.Collections;

namespace AlmeVik{
	/// <summary>
	/// Follows the finger while held, then glides back to where it started and calls finishdrag()
	/// only after arriving.
	/// </summary>
	public abstract class DraggableItem : AbstractClickableEntity {
		private Transform tf;
		private BoxCollider2D chooseArea;
		protected Vector3 originalPos;

		private CircleCollider2D circleCol;
		private IEnumerator glide;
		
		public abstract void prepare();

		public abstract void startdrag();
		public abstract void onDragging();
		public abstract void finishdrag();
		
		protected override void init()
		{
			//Ready to init
			tf = transform;
			Debug.Log(tf.position);
			chooseArea = GetComponent<BoxCollider2D>();
			prepare();
			// Recorded after prepare(), so this is the spot the item always returns to.
			originalPos = tf.position;

			circleCol = GetComponent<CircleCollider2D> ();
			// Requires a CircleCollider2D as well as a BoxCollider2D; the circle is only used
			// while dragging.
			circleCol.enabled = false;

		}

		//When user touch object
		public override void onPress()
		{
			// Swaps hit areas for the drag, so touch detection uses the circle instead of the box
			// until the item is back home. A grab mid-glide stops the glide.
			if (glide != null)
				StopCoroutine(glide);
			chooseArea.enabled = false;
			circleCol.enabled = true;

			startdrag();
		}
		
		//When user moving after touch
		public override void onHold(Vector3 where)
		{
			tf.position = where;
			Debug.Log (tf.position);
			onDragging();
		}
		
		//When user release
		public override void onRelease()
		{
			StartCoroutine(glide = goBack());
		}

		IEnumerator goBack()
		{
			while (true) {
				// Within 0.05 units it snaps exactly home, since lerping alone only gets closer
				// and never lands.
				if (Vector3.Distance(tf.position,originalPos) < 0.05f) {
					tf.position = originalPos;
					break;
				}
				
				// Moves a fraction of the remaining gap each frame, about 5 * deltaTime; at 60 fps
				// that is roughly 8%, so the motion slows as it nears home.
				tf.position = Vector3.Lerp (tf.position, originalPos, 5 * Time.deltaTime);
				yield return new WaitForEndOfFrame ();
			}

			chooseArea.enabled = true;
			circleCol.enabled = false;

			finishdrag();
		}

		//when user touch and release on the same object
		public override void onExecute()
		{
		}
	}
}

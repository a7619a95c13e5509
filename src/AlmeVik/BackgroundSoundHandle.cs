/*
 * Singleton wrapper, assigned at Awake, around the AudioSource on the same object. It sets the
 * clip and its looping, then starts it, or mutes or disables the source.
 */
using UnityEngine;

namespace AlmeVik{
	public class BackgroundSoundHandle : MonoBehaviour {
		private AudioSource source;
		
		public static BackgroundSoundHandle instance;
		
		void Awake() {
			source = GetComponent<AudioSource>();
			instance = this;
		}
		
		//Play music
		//clip: music's clip
		//repeated: loop or not
		public void Play(AudioClip clip,bool repeated)
		{
			if(repeated)
				source.loop = true;
			else
				source.loop = false;
			
			// Replacing the clip and calling Play stops any music already playing on this source.
			source.clip = clip;
			source.Play();
		}
		
		//mute
		public void setMute(bool mute)
		{
			source.mute = mute;
		}
		//enable music
		public void setEnable(bool enable)
		{
			source.enabled = enable;
		}
	}
}

/*
 * Singleton wrapper around one AudioSource that plays a clip once or on loop. Both calls share the
 * same source, so starting a clip cuts off whatever was playing.
 */
using UnityEngine;

namespace AlmeVik{
	public class SoundEffectHandle : MonoBehaviour {
		
		private AudioSource source;
		
		public static SoundEffectHandle instance;
		
		void Awake() {
			source = GetComponent<AudioSource>();
			instance = this;
		}
		
		//Play music one time
		public void PlayOneShot(AudioClip clip)
		{
			source.loop = false;
			source.clip = clip;
			source.Play();
		}
		
		//Play music repeat forever
		public void PlayRepeat(AudioClip clip)
		{
			source.loop = true;
			source.clip = clip;
			source.Play();
		}
		
		//options......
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

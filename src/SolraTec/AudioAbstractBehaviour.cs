/*
 * Loads an AudioClip by name, from Resources under Audio/ or from a downloaded asset bundle, keeps
 * it in MusicPlayer.clipMusicName so later requests reuse it, and plays it on the given
 * AudioSource.
 */
using UnityEngine;
using System.Collections;

namespace SolraTec
{
	public abstract class AudioAbstractBehaviour : MonoBehaviour, IAudioBehaviour
	{
		public void GetResourcesLoadAudioObject (AudioSource audioSourceName, string audioName, bool wrapTypr)
		{
			if (audioName != string.Empty) {
				AudioClip clip;
				if (!MusicPlayer.clipMusicName.ContainsKey (audioName)) {
					clip = Resources.Load ("Audio/" + audioName, typeof (AudioClip)) as AudioClip;
				} else {
					clip = MusicPlayer.clipMusicName [audioName];
				}
				if (clip != null) {
					// Remove followed by Add rewrites the cache entry without a duplicate-key
					// error.
					MusicPlayer.clipMusicName.Remove (audioName);
					MusicPlayer.clipMusicName.Add (audioName, clip);
					AddAudioObjectForAudioCompent (audioSourceName, clip, wrapTypr);
				}
			}
		}

		/// <summary>
		/// Must be run as a coroutine; a download error throws and ends it before the cache or the
		/// source changes.
		/// </summary>
		public IEnumerator GetAssetBundleLoadAudioObject (AudioSource audioSourceName, string audioName, string gbPath, bool wrapTypr)
		{
			if (!string.IsNullOrEmpty (gbPath) && gbPath != "null") {
				AudioClip newClip = null;
				if (!MusicPlayer.clipMusicName.ContainsKey (audioName)) {
					using WWW bundle = new WWW (gbPath);
					yield return bundle;
					if (bundle.error != null) {
						throw new System.Exception ("WWW Music download error :" + bundle.error);
					}
					newClip = bundle.assetBundle.Load (audioName, typeof(AudioClip)) as AudioClip;
					bundle.assetBundle.Unload (false);
				} else {
					newClip = MusicPlayer.clipMusicName [audioName];
				}
				if (newClip != null) {
					MusicPlayer.clipMusicName.Remove (audioName);
					MusicPlayer.clipMusicName.Add (audioName, newClip);
					AddAudioObjectForAudioCompent (audioSourceName, newClip, wrapTypr);
				}
			}
		}

		public void AddAudioObjectForAudioCompent (AudioSource audioSourceName, AudioClip clip, bool bolType)
		{
			switch (audioSourceName.name) {
			case "MusicVolume":
				break;
			case "ClothsVolume":
				break;
			case "MusicAR":
				break;
			default:
				break;
			}
			// The source is stopped before its clip is swapped, and looping is set from bolType
			// after Play.
			audioSourceName.Stop ();
			audioSourceName.clip = clip;
			audioSourceName.Play ();
			audioSourceName.loop = bolType;
		}
	}
}

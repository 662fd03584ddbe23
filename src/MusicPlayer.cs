/*
 * Plays named clips from Resources/Audio on one AudioSource and loops pose music. The volume is
 * set to full or mute from a shared flag before each play.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

	public AudioSource Sound;

	public void Play(string str, string type){

        if (ReceiveMessages.bolVolumeChange)
        {
            Sound.volume = 1.0f;
        } else
        {
            Sound.volume = 0.0f;
        }



		// An empty name only stops playback.
		if (str != string.Empty) {


			Sound.clip = (AudioClip)Resources.Load ("Audio/" + str, typeof(AudioClip));

			Sound.Stop ();

			Sound.Play ();

			if(type == "pose"){
				Sound.loop = true;
			}else{
				Sound.loop = false;
			}

		} else {
			Sound.Stop();
		}




	}

    public void Volume(bool bol)
    {
        if (bol == true)
        {
            Sound.volume = 1.0f;
        }
        else
        {
            Sound.volume = 0.0f;
        }
    }
}

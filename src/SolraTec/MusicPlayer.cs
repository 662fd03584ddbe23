/*
 * Plays sounds through three AudioSources: clothing action voices, background music and AR clips.
 * Every playback request ends in AudioFilePlay, which first reapplies the on/off volume for that
 * source from the shared static flag GetMessages.bolVolumeChange. It then loads the clip from an
 * asset bundle through the ReceiveMessages object when ReceiveMessages.musicPath is set, or from
 * Resources through audioBll otherwise. The volume and play helpers look up the MusicPlayer on the
 * GameObject named "Audio" and change its sources, not this instance's. MainAudioEvent and
 * BackAudioEvent set that flag and the volumes from string commands.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;
namespace SolraTec
{
    public   class MusicPlayer :MonoBehaviour
    {
        public static Dictionary<string, AudioClip> clipMusicName = new Dictionary<string, AudioClip>();
        public AudioSource SoundCloths;//声音动作
        public AudioSource SoundMusic;//音乐背景
        public AudioSource SoundAR;

        /// <summary>
        /// Used only by the Resources branch, which runs when no bundle path is set.
        /// </summary>
        AudioBusinessLogicBehaviour audioBll = new AudioBusinessLogicBehaviour();

        /// <summary>
        /// 音频
        /// </summary>
        /// <param name="audioSourceName">声音对象</param>
        /// <param name="audioName">声音名称</param>
        /// <param name="wrapTypr">是否重复播发</param>
        public void AudioFilePlay(AudioSource audioSourceName, string audioName, bool wrapTypr)
        {
            // The switch uses the name of the GameObject holding the source, so the volume matches
            // the global flag before each play. A source with any other name keeps its current
            // volume.
            switch (audioSourceName.name)
            {
                case ("MusicVolume"):
                    MusicVolume(GetMessages.bolVolumeChange);
                    break;
                case ("ClothsVolume"):
                    ClothsVolume(GetMessages.bolVolumeChange);
                    break;
                case ("MusicAR"):
                    ARVolume(GetMessages.bolVolumeChange);
                    break;
                default:
                    break;
            }
            // A null musicPath also differs from string.Empty, so it takes the bundle branch.
            if (ReceiveMessages.musicPath != string.Empty)
            {
                //首先加载AB包
                AudioAssetLoadObjEvent(audioSourceName, audioName, wrapTypr, ReceiveMessages.musicPath);
            }
            else
            {
                //加载本地
                AudioResourceLoadObjEvent(audioSourceName, audioName, wrapTypr);
            }


        }

        /// <summary>
        /// Resource声音加载
        /// </summary>
        public void AudioResourceLoadObjEvent(AudioSource audioSourceName, string audioName, bool wrapTypr)
        {
            audioBll.GetResourcesLoadAudioObject(audioSourceName, audioName, wrapTypr);
        }


        /// <summary>
        /// AssetBundle声音加载
        /// </summary>
        public void AudioAssetLoadObjEvent(AudioSource audioSourceName, string audioName, bool wrapTypr, string gbPath)
        {
            // Found by name on every call. If no object is named "ReceiveMessages", Find returns
            // null and GetComponent throws.
            ReceiveMessages rm = GameObject.Find("ReceiveMessages").GetComponent<ReceiveMessages>();
            rm.AssetBundleLoadAudioEvent(audioSourceName, audioName, gbPath, wrapTypr);

        }

        /// <summary>
        /// 主声音
        /// </summary>
        public void MainVolume(bool bol)
        {
            // The AR source is left unchanged here; only AudioFilePlay touches it.
            ClothsVolume(bol);
            MusicVolume(bol);
        }
        /// <summary>
        /// cloth资源声音
        /// </summary>
        public void ClothsVolume(bool bol)
        {
            // Fetched from "Audio" so the sources assigned on that instance are changed, whichever
            // MusicPlayer calls this.
            MusicPlayer mp = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
            if (bol)
            {
                mp.SoundCloths.volume = 1;
            }
            else
            {
                mp.SoundCloths.volume = 0;
            }
        }
        /// <summary>
        /// 背景音乐声音
        /// </summary>
        public void MusicVolume(bool bol)
        {
            MusicPlayer mp = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));

            if (bol)
            {
                // When on, background music plays at 0.3, while cloth and AR sources go to full
                // volume 1.
                mp.SoundMusic.volume = 0.3f;
            }
            else
            {
                mp.SoundMusic.volume = 0;
            }
        }
        /// <summary>
        /// ar资源声音
        /// </summary>
        private void ARVolume(bool bol)
        {

            MusicPlayer mp = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
            if (bol)
            {
                mp.SoundAR.volume = 1;
            }
            else
            {
                mp.SoundAR.volume = 0;
            }
        }
        /// <summary>
        /// 服装音效
        /// </summary>
        public void MusicForCloths(GameObject obj)
        {
            // The clip choice depends on the static scene name. Any scene other than these two
            // plays nothing.
            switch (SceneSwitchingS.changeSceneName)
            {
                case "class_cloth":
                    if (obj != null)
                    {
                        string animatorName = AnimatorPlay.clothsAnimatorName;
                        // No voice is played while either standby T-pose animation is active.
                        if (animatorName != "Girl_Anim_Standby_Tpose" && animatorName != "Man_Anim_Standby_Tpose")
                        {
                            System.Random r = new System.Random();
                            // The upper bound is exclusive, so this gives 1 to 8. For "Male", 8 is
                            // folded into 7 below, so male lines use 1 to 7 and 7 comes up twice
                            // as often.
                            int randomNumber = r.Next(1, 9);
                            // For example, an object named "Female" and a roll of 5 give
                            // "Female_5".
                            string clipName = obj.name + "_" + randomNumber;
                            if (clipName == "Male_8")
                            {
                                clipName = "Male_7";
                            }
                            MusicPlayer mp = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
                            // This runs on the current instance but passes the "Audio" instance's
                            // cloth source, so that source plays the clip.
                            AudioFilePlay(mp.SoundCloths, clipName, false);
                        }
                    }
                    break;
                case "class_ar":
                    string audioName = string.Empty;
                    // Tracked names "001", "002" and "003" map to themselves; "004", "005" and any
                    // other name fall back to "001".
                    if (DefaultTrackableEventHandler.objName == "001")
                    {
                        audioName = "001";
                    }
                    else if (DefaultTrackableEventHandler.objName == "003")
                    {
                        audioName = "003";
                    }
                    else if (DefaultTrackableEventHandler.objName == "002")
                    {
                        audioName = "002";
                    }
                    else if (DefaultTrackableEventHandler.objName == "004")
                    {
                        audioName = "001";
                    }
                    else if (DefaultTrackableEventHandler.objName == "005")
                    {
                        audioName = "001";
                    }
                    else
                    {
                        audioName = "001";
                    }

                    if (audioName != string.Empty)
                    {
                        // MusicARforAnim maps "001" to "003" to the same clip names and stops the
                        // AR source before playing.
                        MusicARforAnim(audioName);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 对外声音事件
        /// </summary>
        public void MainAudioEvent(string volume)
        {
            // Only the exact string "1" turns sound on. Any other value, including "0", empty or
            // null, turns it off.
            if (volume != "1")
            {
                // The flag is static, so later AudioFilePlay calls on any instance apply this
                // setting too.
                GetMessages.bolVolumeChange = false;
            }
            else
            {
                GetMessages.bolVolumeChange = true;
            }
            // The flag is stored even when "Audio" is missing, so the next AudioFilePlay call
            // applies it.
            if (GameObject.Find("Audio") != null)
            {
                MainVolume(GetMessages.bolVolumeChange);

            }

        }

        /// <summary>
        /// Toggles only the background music. It does nothing while the master flag is off, so the
        /// master setting overrides it.
        /// </summary>
        public void BackAudioEvent(string volume)
        {
            if (GetMessages.bolVolumeChange)
            {
                if (volume != "1")
                {
                    MusicVolume(false);
                }
                else
                {
                    // Turning music back on also restarts the "ChangeCloth" track on the music
                    // source with looping requested.
                    MusicVolume(true);
                    if (GameObject.Find("Audio") != null)
                    {
                        MusicPathEvent("ChangeCloth", true);
                    }
                }
            }
        }



        /// <summary>
        /// 音效播放
        /// </summary>
        /// <param name="audioName"></param>
        /// <param name="wrapTypr"></param>
        public void MusicPathEvent(string audioName, bool wrapTypr)
        {
            // Routes to the music source, so AudioFilePlay reapplies its volume when that source's
            // GameObject is named "MusicVolume".
            MusicPlayer mp = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
            AudioFilePlay(mp.SoundMusic, audioName, wrapTypr);

        }


        /// <summary>
        /// 播放动作音效
        /// </summary>
        /// <param name="toolAnim"></param>
        public void MusicARforAnim(string toolAnim)
        {
            string audioName = string.Empty;
            MusicPlayer mp = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
            // Stopping first means that even an unrecognised toolAnim, which plays nothing,
            // silences the current AR sound.
            mp.SoundAR.Stop();
            switch (toolAnim)
            {
                case "fangpi":
                    audioName = "Female_Male_FangPi";
                    break;
                case "bazhang":
                    audioName = "Female_Male_BaZhang";
                    break;
                case "xiangjiaopi":
                    // With no current model the name stays empty, so nothing plays after the stop
                    // above.
                    if (CreateCloth.currentModle != null)
                    {
                        if (CreateCloth.currentModle.name == "Female")
                        {
                            audioName = "Female_XiangJiaoPi";
                        }
                        else
                        {
                            // Any model not named "Female" gets the "Male_TouYun" clip for this
                            // action.
                            audioName = "Male_TouYun";
                        }
                    }
                    break;

                case "TouYun":
                    if (CreateCloth.currentModle != null)
                    {
                        if (CreateCloth.currentModle.name == "Female")
                        {
                            audioName = "Female_TouYun";
                        }
                        else
                        {
                            audioName = "Male_TouYun";
                        }
                    }
                    break;
                case "001":
                    audioName = "001";
                    break;
                case "002":
                    audioName = "002";
                    break;
                case "003":
                    audioName = "003";
                    break;
                default:
                    break;
            }

            // Cases with no match, or no current model, leave the name empty and nothing plays.
            if (audioName != string.Empty)
            {
                //播放声音
                AudioFilePlay(mp.SoundAR, audioName, false);
            }

        }
    }
}

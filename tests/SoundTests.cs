/*
 * Drives the MusicPlayer on the "Audio" object through activity messages sent with Phone.Do, and
 * through scene loads, then reads back the AudioSource fields for cloth voice, music and AR sound.
 * ChangeVolume is a main on/off switch: it sets cloth and music volume at once, is kept as a flag
 * when no Audio object exists, and gates MusicVolume. MusicPath picks where music clips come from,
 * either a bundle file or Resources, and the clips it loads are cached by name in the static
 * clipMusicName.
 */
using System.IO;
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SoundTests
    {
        /// <summary>
        /// Looks the object up on each call because a scene load can put a different Audio object
        /// in place, so tests that change scene call this again instead of keeping a reference.
        /// </summary>
        static MusicPlayer Audio() { return GameObject.Find("Audio").GetComponent<MusicPlayer>(); }

        [Fact]
        public void ChangeVolumeTurnsTheClothVoiceAndMusicOffAndOn()
        {
            Player.Launch();
            MusicPlayer audio = Audio();
            Phone.Do("functionName=ChangeVolume;Volume=0");
            Assert.Equal(0f, audio.SoundCloths.volume);
            Assert.Equal(0f, audio.SoundMusic.volume);
            Phone.Do("functionName=ChangeVolume;Volume=1");
            Assert.Equal(1f, audio.SoundCloths.volume);
            // On a Volume of 1 the music comes back at 0.3 while the cloth voice comes back at
            // full volume 1.
            Assert.Equal(0.3f, audio.SoundMusic.volume);
        }

        [Fact]
        public void TheVolumeFlagReachesTheArSoundWhenItPlays()
        {
            Player.Launch();
            Player.Scene("class_ar");
            Phone.Do("functionName=ChangeVolume;Volume=0");
            // The AR source still reads 1 at this point, so the off flag is only applied once an
            // AR sound starts to play.
            Assert.Equal(1f, Audio().SoundAR.volume);
            Player.Wear("Female");                 // the marker's sound "001" plays
            Assert.Equal("001", Audio().SoundAR.clip.name);
            Assert.Equal(0f, Audio().SoundAR.volume);
        }

        [Fact]
        public void WithoutAudioTheFlagIsKeptAndMusicStaysOffUntilSoundIsOn()
        {
            Player.Launch();
            // The MusicPlayer is removed and a frame is run before ChangeVolume, so the flag has
            // to be stored without touching any AudioSource.
            Object.Destroy(GameObject.Find("Audio"));
            Engine.Step();
            Phone.Do("functionName=ChangeVolume;Volume=0");
            // Any exception text in the engine log fails the test, which covers a flag change made
            // with no AudioSource present.
            Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
            Player.Scene("class_cloth");
            Phone.Do("functionName=MusicVolume;Volume=1");  // ignored while the main sound is off
            // Audio() finds a new Audio object after the scene load, and it has no music clip yet
            // because the stored off flag blocked MusicVolume.
            Assert.Null(Audio().SoundMusic.clip);
            Phone.Do("functionName=ChangeVolume;Volume=1");
            Phone.Do("functionName=MusicVolume;Volume=1");
            Assert.Equal("ChangeCloth", Audio().SoundMusic.clip.name);
        }

        [Fact]
        public void MusicVolumeRestartsTheLoopingTrackOrSilencesIt()
        {
            Player.Launch();
            MusicPlayer audio = Audio();
            Phone.Do("functionName=MusicVolume;Volume=1");
            Assert.Equal("ChangeCloth", audio.SoundMusic.clip.name);
            Assert.True(audio.SoundMusic.isPlaying);
            Assert.True(audio.SoundMusic.loop);
            Assert.Equal(0.3f, audio.SoundMusic.volume);
            Phone.Do("functionName=MusicVolume;Volume=0");
            Assert.Equal(0f, audio.SoundMusic.volume);
        }

        [Fact]
        public void AClothChangeSaysOneOfTheVoiceLinesOfThatSex()
        {
            Player.Launch();
            Player.Scene("class_cloth");
            Player.Wear("Male", "coat");
            Assert.Matches("^Male_[1-7]$", Audio().SoundCloths.clip.name);
            Assert.True(Audio().SoundCloths.isPlaying);
            for (int i = 0; i < 100; i++)                // male lines are 1 to 7: an 8 is said as 7
            {
                Audio().SoundCloths.Stop();
                // Each of the hundred runs draws a line again after the previous one was stopped,
                // so every draw, including the top of the range, has to name a clip that exists
                // and plays.
                new MusicPlayer().MusicForCloths(Loading.GoMale);
                Assert.True(Audio().SoundCloths.isPlaying);
            }
        }

        [Fact]
        public void MusicPathLoadsSoundsFromTheBundleAndKeepsThemByName()
        {
            Player.Launch();
            string bundle = Bundles.Plain(Path.Combine(Player.Folder(), "music.unity3d"), ("ChangeCloth.wav", "5"));   // its clip lasts 5 s
            Phone.Do("functionName=MusicPath;musicPath=" + bundle);
            Phone.Do("functionName=MusicVolume;Volume=1");
            // A bundle load finishes on a later frame, so the clip is only read after Engine.Step.
            Engine.Step();
            AudioClip clip = Audio().SoundMusic.clip;
            Assert.Equal(5f, clip.length);             // the bundle's clip, not the Resources placeholder
            Assert.Same(clip, MusicPlayer.clipMusicName["ChangeCloth"]);
            // The bundle file is deleted before the second play, so the identical clip object can
            // only come from the clipMusicName cache and not from a fresh load.
            File.Delete(bundle);
            Audio().SoundMusic.Stop();
            Phone.Do("functionName=MusicVolume;Volume=1");
            Engine.Step();
            Assert.Same(clip, Audio().SoundMusic.clip);
            Assert.True(Audio().SoundMusic.isPlaying);
        }

        [Fact]
        public void ABundlePathThatIsNullEmptyOrMissingPlaysNothing()
        {
            Player.Launch();
            Phone.Do("functionName=MusicPath;musicPath=null");
            Phone.Do("functionName=MusicVolume;Volume=1");
            Engine.Step();
            Assert.Null(Audio().SoundMusic.clip);
            // Calls the loader directly with an empty path and the looping flag, and it still must
            // not set a clip.
            ReceiveMessages.InstanceRM.AssetBundleLoadAudioEvent(Audio().SoundMusic, "ChangeCloth", "", true);
            Engine.Step();
            Assert.Null(Audio().SoundMusic.clip);
            Phone.Do("functionName=MusicPath;musicPath=" + Path.Combine(Player.Folder(), "none.unity3d"));
            Phone.Do("functionName=MusicVolume;Volume=1");
            Engine.Step();
            Assert.Null(Audio().SoundMusic.clip);
            // A missing bundle file logs the download error and leaves the music clip empty, and
            // the test does not fail on that logged exception.
            Assert.Contains(Engine.Log, l => l.StartsWith("Exception: WWW Music download error"));
            Phone.Do("functionName=MusicPath;musicPath=");   // back to Resources/Audio
            Phone.Do("functionName=MusicVolume;Volume=1");
            Assert.Equal("ChangeCloth", Audio().SoundMusic.clip.name);
        }
    }
}

/*
 * Drives the class_ar scene through the Host helpers and checks the AR behaviour: the scan overlay
 * and its failure timeout, found and lost marker messages that carry the dressed model and pick
 * per-sex clips with sounds, tool clips with their props, effects and sound cues, and the Vuforia
 * setup behaviours. Each test enters the scene through EnterAr (Player.Launch, then Player.Scene),
 * sends string commands with Phone.Do and advances with Engine.Step. It then reads scene objects,
 * the textures and rects listed in Engine.Drawn and the calls listed by Player.Calls.
 */
using System.IO;
using System.Linq;
using Host;
using SolraTec;
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class ArTests
    {
        /// <summary>Launches, goes to class_ar and, given a sex, dresses that model and lets its first AR clip play out.</summary>
        static GameObject EnterAr(string sex = null)
        {
            Player.Launch();
            Player.Scene("class_ar");
            if (sex == null) return null;
            Player.Wear(sex);
            Engine.Step(38);
            Assert.Single(Player.Calls("ChangeClothFinishFromUnity3D"));
            return CreateCloth.currentModle;
        }

        /// <summary>
        /// SoundAR comes from the MusicPlayer on the object named Audio, and Effect is null
        /// whenever no active object named EffectsObj exists.
        /// </summary>
        static AudioSource SoundAR { get { return GameObject.Find("Audio").GetComponent<MusicPlayer>().SoundAR; } }
        static GameObject Effect { get { return GameObject.Find("EffectsObj"); } }

        [Fact]
        public void ScanTextureDrawsTheFrameAndAMovingLineAndReportsDetectionFailedOnceAfter300Frames()
        {
            EnterAr();
            Phone.Do("functionName=ScanTexture");
            // Both textures are loaded so that the Engine.Drawn entries, keyed by their rect, can
            // be matched to them by reference.
            Texture frame = Resources.Load("texture/scan_frame", typeof(Texture2D)) as Texture, line = Resources.Load("texture/scan_line", typeof(Texture2D)) as Texture;
            Assert.NotNull(frame);
            Assert.Equal(new Rect(83, 83, 856, 560), Engine.Drawn.Single(d => d.Value == frame).Key);
            float y = Engine.Drawn.Single(d => d.Value == line).Key.y;
            Engine.Step();
            // After one frame the line sits 4 units lower, and the third argument compares to
            // three decimal places.
            Assert.Equal(y + 4, Engine.Drawn.Single(d => d.Value == line).Key.y, 3);
            // So far 1 + 297 = 298 frames have passed with no failure, and the next 100 (up to
            // 398) must bring exactly one, so the report comes once and is not repeated.
            Engine.Step(297);
            Assert.Empty(Player.Calls("DetectionFailedFromUnity3D"));
            Engine.Step(100);
            Assert.Single(Player.Calls("DetectionFailedFromUnity3D"));
        }

        [Fact]
        public void TheScanLineGoesBackNearTheTopOnceItPassesTheScreen()
        {
            EnterAr();
            Phone.Do("functionName=ScanTexture");
            // At speed 1023 a single frame carries the line past the screen, and the expected y of
            // 84 is one unit below the frame's top edge at 83.
            GuiArStyle.speed = 1023;
            Engine.Step();
            Assert.Equal(84, Engine.Drawn.Last().Key.y, 3);
        }

        [Fact]
        public void FirstMarkerFoundStopsScanningResetsTheTurnTellsTheActivityAndCarriesTheModel()
        {
            EnterAr("Female");
            Phone.Do("functionName=ScanTexture");
            // The turn is made before the marker so that the reset shows: Euler(0, 40, 0) has a
            // quaternion y of about 0.342, and 0 means no turn about y.
            Loading.GoModel.transform.rotation = Quaternion.Euler(0, 40, 0);
            Phone.Do("found 001");
            Assert.Same(GameObject.Find("001").transform, Loading.GoModel.transform.parent);
            Assert.Equal(0, Loading.GoModel.transform.rotation.y);
            Assert.Single(Player.Calls("ChangeClothStartFromUnity3D"));
            // An empty Engine.Drawn means the scan overlay is no longer drawn.
            Assert.Empty(Engine.Drawn);
            // 400 frames run past the 300-frame timeout with no failure, so finding the marker
            // stopped the timer.
            Engine.Step(400);
            Assert.Empty(Player.Calls("DetectionFailedFromUnity3D"));
        }

        [Fact]
        public void AFirstMarkerOfAnotherNameLeavesTheModelWhereItIsAndAHiddenModelIsStillCarried()
        {
            EnterAr("Female");
            // The target named Poster is not one of the numbered markers. It gets an image target
            // and the default handler at run time, and a frame is stepped before it is reported
            // found.
            GameObject poster = new GameObject("Poster");
            poster.AddComponent<ImageTargetBehaviour>();
            poster.AddComponent<DefaultTrackableEventHandler>();
            Engine.Step();
            Phone.Do("found Poster");
            // The model stays unparented, yet the start call is still sent once.
            Assert.Null(Loading.GoModel.transform.parent);
            Assert.Single(Player.Calls("ChangeClothStartFromUnity3D"));
            // Even after HideModel, finding 001 reparents the model.
            Phone.Do("functionName=HideModel");
            Phone.Do("found 001");
            Assert.Same(GameObject.Find("001").transform, Loading.GoModel.transform.parent);
        }

        [Fact]
        public void AnotherMarkerPlaysItsAnimationForTheSexWithItsSound()
        {
            GameObject female = EnterAr("Female");
            Phone.Do("found 001");
            // The first marker plays no clip. The second plays the female clip for 002 and its
            // tagged prop, puts the effect under Effects and plays the sound clip named 002.
            Assert.False(female.animation.isPlaying);
            Phone.Do("found 002");
            Assert.True(female.animation.IsPlaying("Female_Anim_wicthsaoba"));
            Assert.Equal("Tool", GameObject.Find("Tool_wicthsaoba").tag);
            Assert.Same(GameObject.Find("Effects").transform, Effect.transform.parent);
            Assert.True(SoundAR.isPlaying);
            Assert.Equal("002", SoundAR.clip.name);
            // There are two markers but still only one start call.
            Assert.Single(Player.Calls("ChangeClothStartFromUnity3D"));
        }

        [Fact]
        public void MarkersFourAndFivePlayTheirOwnClipsWithTheFirstMarkersSound()
        {
            GameObject male = EnterAr("Male");
            Phone.Do("found 001");
            Phone.Do("found 005");
            Assert.True(male.animation.IsPlaying("Male_Anim_shoulijian"));
            // Marker 005 plays its own clip but with the sound clip named 001.
            Assert.Equal("001", SoundAR.clip.name);
            Phone.Do("found 004");
            Assert.True(male.animation.IsPlaying("Male_Anim_yuanditiao"));
        }

        [Fact]
        public void LosingAMarkerOrFindingTheSameOneAgainChangesNothing()
        {
            GameObject female = EnterAr("Female");
            Phone.Do("found 001");
            Phone.Do("found 003");
            Engine.Step(5);
            // The clip time is read after five frames, so a restart on the second found 003 would
            // leave it no larger.
            float time = female.animation["Female_Anim_jiangshi"].time;
            Phone.Do("lost 003");
            Phone.Do("found 003");
            Assert.Same(GameObject.Find("003").transform, Loading.GoModel.transform.parent);
            Assert.True(female.animation.IsPlaying("Female_Anim_jiangshi"));
            Assert.True(female.animation["Female_Anim_jiangshi"].time > time);
        }

        [Fact]
        public void ToolArAnimPlaysTheToolWithItsPropAndEffectThenStandbyResumes()
        {
            GameObject female = EnterAr("Female");
            Phone.Do("functionName=ToolArAnim;toolAnimName=jingling");
            // ToolArAnim adds the standby clip to the model alongside the tool clip.
            Assert.NotNull(female.animation["Girl_Anim_Standby_Tpose"]);
            Assert.True(female.animation.IsPlaying("Female_Anim_jingling"));
            GameObject prop = GameObject.Find("Tool_jingling");
            Assert.Equal("Tool", prop.tag);
            Assert.True(prop.animation.IsPlaying("Tool_Anim_jingling"));
            Assert.Same(GameObject.Find("Effects").transform, Effect.transform.parent);
            // bolStandby stays false while the tool clip runs and is true again once the 40 frames
            // have passed.
            Assert.False(GetMessages.bolStandby);
            Engine.Step(40);
            // Unity's == reports a destroyed object as null, while Assert.Null would still see the
            // live C# reference.
            Assert.True(prop == null);
            Assert.False(female.animation.IsPlaying("Female_Anim_jingling"));
            Assert.True(GetMessages.bolStandby);
        }

        [Fact]
        public void ANewToolReplacesTheEffectAndThePropOfTheLastOne()
        {
            EnterAr("Male");
            Phone.Do("functionName=ToolArAnim;toolAnimName=jindouyun");
            GameObject prop = GameObject.Find("Tool_jindouyun"), effect = Effect;
            Phone.Do("functionName=ToolArAnim;toolAnimName=jiangshi");
            // Both the prop and the effect of jindouyun are destroyed and a fresh effect exists.
            // jiangshi leaves no object tagged Tool.
            Assert.True(prop == null && effect == null);
            Assert.NotNull(Effect);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Tool"));
        }

        [Fact]
        public void ToolClipsPlayTheirSoundCuesAtTheirProgress()
        {
            GameObject female = EnterAr("Female");
            Phone.Do("functionName=ToolArAnim;toolAnimName=xiangjiaopi");
            // The xiangjiaopi sound is silent at the start and begins after 9 frames. bazhang has
            // two cues, at 3 and at 9 frames, and its clip is still playing after the second.
            Assert.False(SoundAR.isPlaying);
            Engine.Step(9);
            Assert.Equal("Female_XiangJiaoPi", SoundAR.clip.name);
            Phone.Do("functionName=ToolArAnim;toolAnimName=bazhang");
            Engine.Step(3);
            Assert.Equal("Female_Male_BaZhang", SoundAR.clip.name);
            Engine.Step(6);
            Assert.Equal("Female_TouYun", SoundAR.clip.name);
            Assert.True(female.animation.IsPlaying("Female_Anim_bazhang"));
        }

        [Fact]
        public void AnEmptyOrNullToolOrNoModelDoesNothing()
        {
            // With no model loaded, the tool command creates no prop.
            EnterAr();
            Phone.Do("functionName=ToolArAnim;toolAnimName=jingling");
            Assert.Null(GameObject.Find("Tool_jingling"));
            // EnterAr relaunches, so the female model is dressed in a fresh run.
            GameObject female = EnterAr("Female");
            GameObject effect = Effect;
            // Both the literal text null and an empty name must leave the model idle, with no prop
            // and the same effect object.
            Phone.Do("functionName=ToolArAnim;toolAnimName=null");
            Phone.Do("functionName=ToolArAnim;toolAnimName=");
            Assert.False(female.animation.isPlaying);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Tool"));
            Assert.Same(effect, Effect);
        }

        [Fact]
        public void QcarBehaviourSetsThePlayerAndTheFactoryStarterSetsTheFactory()
        {
            Player.Launch();
            // The factory is null right after launch and is set only once the AR scene loads.
            Assert.Null(BehaviourComponentFactory.Instance);
            EnterAr();
            GameObject arCamera = GameObject.Find("ARCamera");
            Assert.IsType<AndroidUnityPlayer>(arCamera.GetComponent<QCARBehaviour>().UnityPlayer);
            Assert.NotNull(arCamera.GetComponent<ComponentFactoryStarterBehaviour>());
            Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
            // After the platform is switched to iPhone, a newly added QCARBehaviour picks the iOS
            // player, while the one built in the scene gave the Android player.
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.IsType<IOSUnityPlayer>(new GameObject("iOS").AddComponent<QCARBehaviour>().UnityPlayer);
        }

        [Fact]
        public void MaskOutPutsTheMaskMaterialOnEverySlot()
        {
            EnterAr();
            Material mask = new Material();
            MeshRenderer one = new GameObject("One").AddComponent<MeshRenderer>(), three = new GameObject("Three").AddComponent<MeshRenderer>();
            three.sharedMaterials = new[] { new Material(), new Material(), new Material() };
            foreach (MeshRenderer r in new[] { one, three }) r.gameObject.AddComponent<MaskOutBehaviour>().maskMaterial = mask;
            // One frame lets MaskOutBehaviour replace every slot: one on One and all three on
            // Three.
            Engine.Step();
            Assert.Same(mask, one.sharedMaterials.Single());
            Assert.Equal(3, three.sharedMaterials.Count(m => m == mask));
        }

        [Fact]
        public void TurnOffBehavioursRemoveTheRenderersAndTheTextChild()
        {
            EnterAr();
            GameObject plane = new GameObject("Plane"), word = new GameObject("Word");
            plane.AddComponent<MeshRenderer>();
            plane.AddComponent<MeshFilter>();
            word.AddComponent<MeshRenderer>();
            GameObject text = new GameObject("Text");
            text.transform.parent = word.transform;
            plane.AddComponent<TurnOffBehaviour>();
            word.AddComponent<TurnOffWordBehaviour>();
            // After one frame the TurnOff behaviours have removed the components checked below.
            Engine.Step();
            Assert.Null(plane.GetComponent<MeshRenderer>());
            Assert.Null(plane.GetComponent<MeshFilter>());
            Assert.Null(word.GetComponent<MeshRenderer>());
            // The Text child of Word is destroyed too, which the overloaded == shows as null.
            Assert.True(text == null);
        }

        [Fact]
        public void WireframeHandlerShowsTheTargetsContentWhenFoundAndHidesItWhenLost()
        {
            EnterAr();
            GameObject target = new GameObject("006"), content = new GameObject("Content");
            target.AddComponent<ImageTargetBehaviour>();
            target.AddComponent<WireframeTrackableEventHandler>();
            content.transform.parent = target.transform;
            Behaviour wire = content.AddComponent<WireframeBehaviour>();
            Renderer r = content.AddComponent<MeshRenderer>();
            Collider c = content.AddComponent<BoxCollider>();
            // All three start switched off, so only the found message can turn them on, and the
            // lost message turns them off again.
            r.enabled = c.enabled = wire.enabled = false;
            Engine.Step();
            Phone.Do("found 006");
            Assert.True(r.enabled && c.enabled && wire.enabled);
            Phone.Do("lost 006");
            Assert.False(r.enabled || c.enabled || wire.enabled);
        }

        [Fact]
        public void MarkerHandlersAskForContinuousAutofocusAfterTwoSeconds()
        {
            EnterAr();
            // At 55 frames no focus mode is set and at 60 continuous autofocus is, so the request
            // falls between frames 56 and 60.
            Engine.Step(55);
            Assert.Null(CameraDevice.Instance.CurrentFocusMode);
            Engine.Step(5);
            Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.CurrentFocusMode);
        }
    }
}

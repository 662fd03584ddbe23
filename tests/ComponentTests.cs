/*
 * Each test launches the player, attaches one component to a fresh or found object, and drives it
 * with phone taps, tilts, drags or frame steps. It then checks the transforms, materials, objects
 * or activity calls that are left behind. The static calls under test, on sendToAndroid,
 * PrefabObjectCreate and ByteEncryption, run directly, and their results are read back from engine
 * state.
 */
using System.Linq;
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The components from other versions that stay in the build, each attached and run.</summary>
    public class ComponentTests
    {
        /// <summary>
        /// Returns the new component, and every call makes a separate object named after the type,
        /// so two attachments never share one.
        /// </summary>
        static T Attach<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

        [Fact]
        public void TiltMovesThePlaneAndTheShownModelWithinTheirBounds()
        {
            Player.Launch();
            Loading.GoFemale.SetActive(true);
            Attach<acceleration>();
            Transform plane = GameObject.Find("Plane").transform;
            // The first tilt moves the plane from its start x of -0.4640298 by the full tilt and
            // the model by half of it, 0.25; ten more frames of the same tilt leave them at the
            // bounds 2.5 and 0.5.
            Phone.Do("tilt 0.5 0 0");
            Assert.Equal(-0.4640298f + 0.5f, plane.position.x, 4);
            Assert.Equal(new Vector3(0.25f, -15f, 0), Loading.GoFemale.transform.position);
            Assert.Equal(new Vector3(5.448647f, 4.761126f, 14.37807f), plane.localScale);
            Engine.Step(10);
            Assert.Equal(2.5f, plane.position.x);
            Assert.Equal(0.5f, Loading.GoFemale.transform.position.x);
            // Reversing to -1 drives both to the opposite bounds, -2.5 and -0.5, while the other
            // axes keep their values.
            Phone.Do("tilt -1 0 0");
            Engine.Step(10);
            Assert.Equal(new Vector3(-2.5f, 9, -20), plane.position);
            Assert.Equal(new Vector3(-0.5f, -15f, 0), Loading.GoFemale.transform.position);
        }

        [Fact]
        public void DemoWritesTheEyeMaterialEveryFrame()
        {
            Player.Launch();
            Renderer eye = Loading.GoFemale.transform.Find("G_head").Find("eye_l").GetComponent<Renderer>();
            Demo demo = Attach<Demo>();
            demo.eye = eye;
            // After one frame the material holds sizeValue as _IrisScale, next to fixed dilation,
            // parallax and colour values.
            demo.sizeValue = 0.8f;
            Engine.Step();
            Material m = eye.sharedMaterial;
            Assert.Equal(new[] { 0.8f, 0.5f, 0.1f }, new[] { m.GetFloat("_IrisScale"), m.GetFloat("_Dilation"), m.GetFloat("_Parallax") });
            Assert.Equal(new Color(0.5f, 0.5f, 0.6f), m.GetColor("_Color"));
            // Overwriting the material by hand and raising bValue shows the values are written
            // anew each frame: _IrisScale returns to 0.8 and the colour's blue takes bValue.
            m.SetFloat("_IrisScale", 3);
            demo.bValue = 1;
            Engine.Step();
            Assert.Equal(0.8f, m.GetFloat("_IrisScale"));
            Assert.Equal(new Color(0.5f, 0.5f, 1), m.GetColor("_Color"));
        }

        [Fact]
        public void ButtonOneStepsTheEffectAndCreatesItAtTheOriginOnceTheCooldownIsOver()
        {
            Player.Launch();
            DynamicElements_Effects fx = Attach<DynamicElements_Effects>();
            fx.createThis = Enumerable.Range(0, 6).Select(i => Engine.AsPrefab(new GameObject("Effect_" + i))).ToArray();
            // A tap away from the buttons neither advances selected nor creates anything.
            Phone.Do("tap 100 400");
            Assert.Equal(0, fx.selected);
            Assert.Null(GameObject.Find("Effect_0(Clone)"));
            // Button "1" is the first GUILayout button, 21 px high at the top left.
            Phone.Do("tap 100 754");
            Assert.Equal(1, fx.selected);
            Assert.Equal(Vector3.zero, GameObject.Find("Effect_1(Clone)").transform.position);
            // A tap during the cooldown creates nothing at once; two frames later Effect_2 appears
            // without a further tap.
            Phone.Do("tap 100 754");
            Assert.Null(GameObject.Find("Effect_2(Clone)"));
            Engine.Step(2);
            Assert.NotNull(GameObject.Find("Effect_2(Clone)"));
            // With selected at 5, the last of six prefabs, the next step wraps to 0 and creates
            // Effect_0.
            fx.selected = 5;
            Phone.Do("tap 100 754");
            Engine.Step(3);
            Assert.Equal(0, fx.selected);
            Assert.NotNull(GameObject.Find("Effect_0(Clone)"));
        }

        [Fact]
        public void MoveZoomsTheCameraOneStepACallBetweenItsDistances()
        {
            Player.Launch();
            Move move = GameObject.Find("Main Camera").AddComponent<Move>();
            Transform cam = Camera.main.transform;
            // One call moves the camera one step; the second frame leaves z at 22.79, so nothing
            // repeats without a new call.
            move.FarAndNear(true);
            Engine.Step();
            Assert.Equal(22.79f, cam.position.z, 3);
            Assert.Equal(-12.5f, cam.position.y);
            Assert.Equal(Quaternion.Euler(15, 180, 0) * Vector3.forward, cam.forward);
            Engine.Step();
            Assert.Equal(22.79f, cam.position.z, 3);
            // Each call moves 0.1 along z: 22.79 + 0.1 = 22.89, the far bound.
            move.FarAndNear(false);
            Engine.Step();
            Assert.Equal(22.89f, cam.position.z, 3);
            // At the far bound a call is ignored.
            move.FarAndNear(false);
            Engine.Step();
            Assert.Equal(22.89f, cam.position.z, 3);
        }

        [Fact]
        public void MoveDragsTheShownModelUpOrDownFromTouchColliderWithinTheScreenBounds()
        {
            Player.Launch();
            Loading.GoFemale.SetActive(true);
            GameObject.Find("Main Camera").AddComponent<Move>();
            // Drags are read on a collider named touchCollider, 4 by 4 around (0, 9, 10); a drag
            // that starts elsewhere, as at (100, 100), leaves the model where it is.
            GameObject touch = new GameObject("touchCollider");
            touch.transform.position = new Vector3(0, 9, 10);
            touch.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
            Transform model = Loading.GoFemale.transform;
            // The model's feet are below height/3.3 on screen, so it cannot go down.
            Phone.Do("drag 512 384 512 284 10");
            Assert.Equal(0f, model.position.y);
            // 10 units a second, a third of a unit a moved frame.
            Phone.Do("drag 512 384 512 484 30");
            Assert.Equal(10f, model.position.y, 3);
            Phone.Do("drag 100 100 100 400 30");
            Assert.Equal(10f, model.position.y, 3);
            // Up it stops at 1.3 screen heights (y 29.32), down at height/3.3 (y 3.99).
            Phone.Do("drag 512 384 512 484 100");
            Assert.Equal(29.333f, model.position.y, 2);
            Phone.Do("drag 512 384 512 284 100");
            Assert.Equal(3.667f, model.position.y, 2);
        }

        [Fact]
        public void SendToAndroidNotifiesTheActivity()
        {
            Player.Launch();
            // Only calls after this count are compared, so whatever the launch itself sent is left
            // out.
            int before = Engine.ActivityCalls.Count;
            sendToAndroid.SendMessagetoAndroid("head", "girl");
            sendToAndroid.NotifyIOSAnnimationFinish();
            sendToAndroid.ChangeClothFinnish();
            sendToAndroid.EnterSceneFinnish();
            sendToAndroid.EnterTouchFinnish();
            sendToAndroid.EnterPoseFinnish();
            // Each recorded call is rendered as its method name, a space and its arguments joined
            // by commas; the two strings passed to SendMessagetoAndroid arrive as the single
            // argument head:girl.
            Assert.Equal(new[]
            {
                "ReviceMessageFromUnity3D head:girl", "NotifyIOSAnnimationFinish 第一个Activity", "ChangeClothFinishFromUnity3D 第二个Activity",
                "EnterSceneFinishFromUnity3D 第三个Activity", "EnterTouchFinishFromUnity3D 第三个Activity", "EnterPoseFinishFromUnity3D 第三个Activity",
            }, Engine.ActivityCalls.Skip(before).Select(c => c.Key + " " + string.Join(",", c.Value)));
        }

        [Fact]
        public void AnimationFromResourcesPlaysOnEveryShownFinishObjectOnceOrLooped()
        {
            Player.Launch();
            Loading.GoFemale.SetActive(true);
            GameObject head = GameObject.Find("G_head");
            const string clip = "Girl_Anim_Standby_Breath";
            // Loop registers the shown finish objects, the active female model and its head, in
            // CreateCloth.respawns and caches the clip loaded from Resources under Animation/; the
            // inactive male model gets no Animation.
            PrefabObjectCreate.addAnnimatorForModel(clip, "Loop");
            Assert.Equal(new[] { Loading.GoFemale, head }, CreateCloth.respawns);
            Assert.Same(Resources.Load("Animation/" + clip, typeof(AnimationClip)), PrefabObjectCreate.clipName[clip]);
            Assert.Null(Loading.GoMale.animation);
            Engine.Step(40);
            Assert.True(Loading.GoFemale.animation.IsPlaying(clip));
            Assert.True(head.animation.IsPlaying(clip));
            // A second call with the same clip reuses the cached entry rather than adding one, and
            // switches the wrap mode to Once, so the clip stops within forty frames.
            PrefabObjectCreate.addAnnimatorForModel(clip, "Once");
            Assert.Single(PrefabObjectCreate.clipName);
            Assert.Equal(WrapMode.Once, head.animation[clip].wrapMode);
            Engine.Step(20);
            Assert.True(head.animation.IsPlaying(clip));
            Engine.Step(20);
            Assert.False(head.animation.isPlaying);
            // A clip that Resources does not hold is not played, and the frames go on.
            PrefabObjectCreate.addAnnimatorForModel("No_Such_Clip", "Loop");
            Engine.Step(2);
            Assert.False(head.animation.isPlaying);
        }

        [Fact]
        public void LightChangeTrueSwapsTheLightForTheLowLight()
        {
            Player.Launch();
            // The swap shows after the next frame: with false, Light stays; with true, Light is
            // gone and Light_Low is there.
            PrefabObjectCreate.lightchange(false);
            Engine.Step();
            Assert.NotNull(GameObject.Find("Light"));
            PrefabObjectCreate.lightchange(true);
            Engine.Step();
            Assert.Null(GameObject.Find("Light"));
            Assert.NotNull(GameObject.Find("Light_Low"));
        }

        [Fact]
        public void EncryptedBytesDecryptToTheData()
        {
            // Seventeen bytes come out as 24, the next multiple of 8, and the first 17 differ from
            // the input; decrypting gives the input back.
            byte[] data = Enumerable.Range(0, 17).Select(i => (byte)(i * 7 + 1)).ToArray();
            byte[] cipher = ByteEncryption.EncryptString(data);
            Assert.Equal(24, cipher.Length);
            Assert.NotEqual(data, cipher.Take(17));
            Assert.Equal(data, ByteEncryption.DecryptTextFromMemory(cipher));
        }
    }
}

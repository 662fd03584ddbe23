/*
 * Lifecycle commands (ChangeScene, HideCameraRender, ChangeFPS, LightType and HideModel) are sent
 * to ReceiveMessages. Each test checks what stays in effect until which later message, along with
 * the finish calls reported to the activity.
 */
using System.IO;
using System.Linq;
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LifecycleTests
    {
        /// <summary>
        /// The plane's local scale in the cloth view and in the face view; each change of view sets
        /// one of them.
        /// </summary>
        static readonly Vector3 ClothScale = new Vector3(5.613757f, 4.672263f, 14.10971f), FaceScale = new Vector3(8.622502f, 7.176402f, 21.67193f);

        static Renderer Plane() { return GameObject.Find("Plane").renderer; }

        [Fact]
        public void ChangeSceneLoadsTheViewSetsItUpAndTellsTheActivity()
        {
            Player.Launch();
            // class_face loads no level of its own: the loaded level stays class_cloth while the
            // plane, its background and GUISkinStyle.display switch to the face view.
            Player.Scene("class_face");
            Assert.Equal("class_cloth", Application.loadedLevelName);
            Assert.Equal(FaceScale, Plane().transform.localScale);
            Assert.Equal("bg_face_1", Plane().material.mainTexture.name);
            Assert.True(GUISkinStyle.display);
            Player.Scene("class_cloth");
            Assert.Equal(ClothScale, Plane().transform.localScale);
            Assert.Equal("bg_cloth_1", Plane().material.mainTexture.name);
            Assert.False(GUISkinStyle.display);
            // class_ar is the only view here that loads its own level.
            Player.Scene("class_ar");
            Assert.Equal("class_ar", Application.loadedLevelName);
            Assert.Equal(new[] { "class_face", "class_cloth", "class_ar" }, Player.Calls("ChangeSceneFinishFromUnity3D").Select(a => (string)a[0]));
        }

        [Fact]
        public void AnUnknownSceneSendsNoFinishAndTheNextChangeSceneWorks()
        {
            Player.Launch();
            // An unknown name reports no finish and leaves the next ChangeScene working.
            Player.Scene("class_nothing");
            Assert.Empty(Player.Calls("ChangeSceneFinishFromUnity3D"));
            Player.Scene("class_face");
            Assert.Equal("class_face", Player.Calls("ChangeSceneFinishFromUnity3D").Single()[0]);
        }

        [Fact]
        public void HideCameraRenderHidesTheLevelsCameraUntilTheNextChangeScene()
        {
            Player.Launch();
            GameObject camera = GameObject.Find("Main Camera");
            Phone.Do("functionName=HideCameraRender");
            Assert.False(camera.activeSelf);
            // Even an empty SceneName shows the hidden camera again.
            Phone.Do("functionName=ChangeScene;SceneName=");
            Assert.True(camera.activeSelf);
            Player.Scene("class_ar");
            GameObject arCamera = GameObject.Find("ARCamera");
            // In the AR level, HideCameraRender hides ARCamera, and after ScanTexture it also
            // clears ReceiveAR.bolInvoke.
            Phone.Do("functionName=ScanTexture");
            Phone.Do("functionName=HideCameraRender");
            Assert.False(arCamera.activeSelf);
            Assert.False(ReceiveAR.bolInvoke);
        }

        [Fact]
        public void ChangeFpsDropsToOneUntilTheNextMessage()
        {
            Player.Launch();
            Phone.Do("functionName=ChangeFPS");
            Assert.Equal(1, Application.targetFrameRate);
            // Any later message, here HideModel, restores the rate of 30.
            Phone.Do("functionName=HideModel");
            Assert.Equal(30, Application.targetFrameRate);
        }

        [Fact]
        public void LowLightReplacesTheLightAndChangeSceneAppliesItAgain()
        {
            Player.Launch();
            Phone.Do("functionName=LightType;Value=0");
            Assert.NotNull(GameObject.Find("Light"));
            Phone.Do("functionName=LightType;Value=1");
            Assert.Null(GameObject.Find("Light"));
            Assert.NotNull(GameObject.Find("Light_Low"));
            // The low light is kept across a change of view, since ChangeScene applies the light
            // type again.
            Player.Scene("class_face");
            Assert.Null(GameObject.Find("Light"));
            Assert.NotNull(GameObject.Find("Light_Low"));
        }

        [Fact]
        public void HideModelHidesTheWornModelUntilTheNextMessage()
        {
            Player.Launch();
            // Before anything is worn, HideModel leaves GoModel shown.
            Phone.Do("functionName=HideModel");
            Assert.True(Loading.GoModel.activeSelf);
            Player.Wear();
            Assert.Single(Player.Calls("ChangeClothFinishFromUnity3D"));
            Phone.Do("functionName=HideModel");
            Assert.False(Loading.GoModel.activeSelf);
            // Any next message shows the model again.
            Phone.Do("functionName=ChangeFPS");
            Assert.True(Loading.GoModel.activeSelf);
        }

        [Fact]
        public void ACommandWithoutFunctionNameOrAKeyIsLoggedAndTheNextOneWorks()
        {
            Player.Launch();
            // The first message reaches getmessages without functionName, and the next is
            // ChangeScene without SceneName; each missing key is logged as a KeyNotFoundException,
            // two in all.
            Engine.SendMessage("ReceiveMessages", "getmessages", "SceneName=class_face");
            Phone.Do("functionName=ChangeScene");
            Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("KeyNotFoundException")));
            Player.Scene("class_face");
            Assert.Equal("class_face", Player.Calls("ChangeSceneFinishFromUnity3D").Single()[0]);
        }
    }
}

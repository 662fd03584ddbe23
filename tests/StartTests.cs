/*
 * Covers start-up: Player.Launch has to end in class_cloth with both sex models hidden, one Model
 * object present, and ReceiveMessages pointing its static morphObjs at the MorphTargets on its own
 * object. Further objects named Model or ReceiveMessages are removed within a frame, so the first
 * instances live on across scene loads.
 */
using System.Linq;
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchHidesTheModelsLoadsTheClothLevelAndTellsTheActivityOnce()
        {
            Player.Launch();
            Assert.Equal("class_cloth", Application.loadedLevelName);
            Assert.False(Loading.GoFemale.activeSelf);
            Assert.False(Loading.GoMale.activeSelf);
            Assert.NotNull(GameObject.Find("Model"));
            Assert.Same(GameObject.Find("ReceiveMessages").GetComponent<MorphTargets>(), ReceiveMessages.morphObjs);
            Player.Scene("class_cloth");
            // The scene is loaded a second time before counting, so exactly one start notice has
            // to reach the activity no matter how often class_cloth loads.
            Assert.Single(Player.Calls("StartAPPFinishFromUnity3D"));
        }

        [Fact]
        public void ModelAndReceiveMessagesKeepOneInstanceEach()
        {
            Player.Launch();
            GameObject model = Loading.GoModel, receiver = ReceiveMessages.InstanceRM.gameObject;
            GameObject model2 = new GameObject("Model"), receiver2 = new GameObject("ReceiveMessages");
            model2.AddComponent<Model>();
            receiver2.AddComponent<ReceiveMessages>();
            Engine.Step();
            // Unity's overloaded == reports a destroyed object as null, so both duplicates have to
            // be gone after a single frame.
            Assert.True(model2 == null && receiver2 == null);
            Player.Scene("class_ar");
            // After a scene change the lookups still return the instances made at launch.
            Assert.Same(model, GameObject.Find("Model"));
            Assert.Same(receiver, GameObject.Find("ReceiveMessages"));
        }
    }
}

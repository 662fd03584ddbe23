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
            Phone.Do("functionName=ChangeScene;SceneName=class_cloth");
            Engine.Step(2);
            Assert.Single(Player.Calls("StartAPPFinishFromUnity3D"));
        }
    }
}

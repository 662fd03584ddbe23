/*
 * Drives the class_ar scene each frame after the async scene load finishes. It applies the scene
 * change, runs a frame timeout for detection, and steps the shared animation player through its
 * standby, tool model and AR animation events.
 */
using UnityEngine;

namespace SolraTec
{
    public class ReceiveAR : MonoBehaviour
    {
        public GameObject[] createThis;
        public static bool bolDrawTexture = false;
        public static bool bolInvoke = false;
        public static int timeCountNumber = 0;
        private AnimatorPlay AP = new AnimatorPlay();
        private SceneSwitchingS sceneChange = new SceneSwitchingS();

        private void Update()
        {
            // Nothing runs until the async scene load reports done.
            if (!SceneSwitchingS.async.isDone)
            {
                return;
            }

            if (Application.loadedLevelName == "class_ar")
            {
                sceneChange.ChangeSceneSet(SceneSwitchingS.changeSceneName);

                // While bolInvoke stays set, frames are counted. On the 300th counted frame, about
                // five seconds at 60 fps, the failure message is sent and counting stops. The
                // counter is not reset here.
                if (bolInvoke)
                {
                    bolDrawTexture = true;
                    timeCountNumber++;

                    if (timeCountNumber == 300)
                    {
                        sendToPlatform.SendDetectionFailedMessages();
                        bolInvoke = false;
                    }
                }

                if (GetMessages.bolStandby)
                {
                    AP.AnimatorForStandby();
                }

                AP.GetAnimatorComponent();
                AP.DelectCurrentToolModelEvent();
                AP.AnimatorForHave(ReceiveMessages.morphObjs);
                AP.ArAnimationEvent();
            }
        }
    }
}

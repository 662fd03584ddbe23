/*
 * Drives the class_cloth level each frame after the async scene load finishes. It sends a one-shot
 * start notice, applies the selected sub-scene, and shows or hides the Isolation and TouchCollider
 * objects to match it. It then updates animations and lets a single drag rotate the model.
 */
using UnityEngine;

namespace SolraTec
{
    public class ReceiveCloth : MonoBehaviour
    {
        public static GameObject Isolation;
        public static GameObject touchCollider;
        private AnimatorPlay AP = new AnimatorPlay();
        private SceneSwitchingS sceneChange = new SceneSwitchingS();

        private void Awake()
        {
            // GameObject.Find does not return inactive objects, so both are cached here, before
            // Update may deactivate them.
            Isolation = GameObject.Find("Isolation");
            touchCollider = GameObject.Find("TouchCollider");
        }

        private void Update()
        {
            if (!SceneSwitchingS.async.isDone)
            {
                return;
            }

            if (Application.loadedLevelName == "class_cloth")
            {
                // Cleared right after sending, so the notice goes out once per set of the flag.
                if (Loading.bolSend)
                {
                    Debug.Log("log.Loading_bolSend");
                    sendToPlatform.StartAPPFinnish();
                    Loading.bolSend = false;
                }

                sceneChange.ChangeSceneSet(SceneSwitchingS.changeSceneName);
                // Cloth view hides the Isolation and TouchCollider objects; face view shows them,
                // which MoveBehaviour's single-touch pan raycast needs.
                switch (SceneSwitchingS.changeSceneName)
                {
                    case "class_cloth":
                        if (GetMessages.bolStandby)
                        {
                            AP.AnimatorForStandby();
                        }
                        Isolation.SetActive(false);
                        touchCollider.SetActive(false);
                        break;

                    case "class_face":
                        if (GetMessages.bolBreath)
                        {
                            AP.AnimatorBreathEvent();
                        }
                        Isolation.SetActive(true);
                        touchCollider.SetActive(true);
                        break;
                }

                AP.GetAnimatorComponent();
                AP.AnimatorForHave(ReceiveMessages.morphObjs);
                ObjectRotation.RotaionObject(SceneSwitchingS.changeSceneName);
            }
        }
    }
}

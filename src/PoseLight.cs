/*
 * Picks a light prefab for a pose background name and passes it with "poselight" to
 * ReceiveMessages.CreatePrefab, but only while ReceiveMessages.bolLightType is false.
 */
using UnityEngine;

public class PoseLight : MonoBehaviour
{
    public void PlayPoseLight(string str)
    {
        // When the flag is true, the call does nothing.
        if (!ReceiveMessages.bolLightType)
        {
            // Backgrounds 1, 2 and 4 share Light_pose_1_3, 3 uses Light_pose_2, and 5 to 8 use
            // Light_pose_4. Any other name creates nothing.
            switch (str)
            {
                case "bg_pose_1":
                    ReceiveMessages.CreatePrefab("Light_pose_1_3", "poselight");
                    break;
                case "bg_pose_2":
                    ReceiveMessages.CreatePrefab("Light_pose_1_3", "poselight");
                    break;
                case "bg_pose_3":
                    ReceiveMessages.CreatePrefab("Light_pose_2", "poselight");
                    break;
                case "bg_pose_4":
                    ReceiveMessages.CreatePrefab("Light_pose_1_3", "poselight");
                    break;
                case "bg_pose_5":
                    ReceiveMessages.CreatePrefab("Light_pose_4", "poselight");
                    break;
                case "bg_pose_6":
                    ReceiveMessages.CreatePrefab("Light_pose_4", "poselight");
                    break;
                case "bg_pose_7":
                    ReceiveMessages.CreatePrefab("Light_pose_4", "poselight");
                    break;
                case "bg_pose_8":
                    ReceiveMessages.CreatePrefab("Light_pose_4", "poselight");
                    break;
            }
        }
        

    }
}

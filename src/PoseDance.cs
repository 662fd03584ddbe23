/*
 * Switches the Female or Male model to one pose animation. It moves the model into place,
 * registers animator setups through ReceiveMessages, swaps pose props, moves the main camera,
 * plays matching looping music, and sets the chosen Animator bool true and the gender's other pose
 * bools false. PlayPoseDance calls PoseCamera, which calls PlayMusic, which passes the clip name
 * to the MusicPlayer on the Audio object. It also updates static state on ReceiveMessages: the
 * current pose name and bolanimdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoseDance : MonoBehaviour
{
    /// <summary>
    /// Rebuilt on each call with the seven pose bool names for the chosen gender. The chosen name
    /// is removed so the rest can be switched off.
    /// </summary>
    private List<string> listAnimatorName;
    GameObject objAniamtion;
    GameObject gocamera;

    void Start()
    {
    }

    //播放舞蹈GOname
    public void PlayPoseDance(string GOname, string animatorNames)
    {
        objAniamtion = GameObject.Find(GOname);
        if(objAniamtion != null)
        {
            objAniamtion.transform.position = new Vector3(0, -15, 0);
            // Only a non-empty pose name clears the stored pose name and registers the breathing
            // setup first. Any GOname other than Female takes the male branch here and below.
            if (animatorNames != string.Empty)
            {
                ReceiveMessages.annimaitonNames = string.Empty;
                if (GOname == "Female")
                {
                    ReceiveMessages.addAnnimatorForFemale("BreathForFemale");
                }
                else
                {
                    ReceiveMessages.addAnnimatorForMale("BreathForMale");
                }
            }

            ReceiveMessages.bolanimdown = false;
            // A GOname other than Female or Male leaves this list empty, so no other bools are
            // reset.
            listAnimatorName = new List<string>();
            if (GOname == "Female")
            {
                listAnimatorName.Add("Girl_Anim_Pose_RideDance");
                listAnimatorName.Add("Girl_Anim_Pose_NobodyDance");
                listAnimatorName.Add("Girl_Anim_Pose_MissADance");
                listAnimatorName.Add("Girl_Anim_Pose_PullNose");
                listAnimatorName.Add("Girl_Anim_Pose_DrawCircleCurse");
                listAnimatorName.Add("Girl_Anim_Pose_PoleDance");
                listAnimatorName.Add("Girl_Anim_Pose_Christmas");
            }
            if (GOname == "Male")
            {
                listAnimatorName.Add("Man_Anim_Pose_RideDance");
                listAnimatorName.Add("Man_Anim_Pose_PullNose");
                listAnimatorName.Add("Man_Anim_Pose_SquatToilet");
                listAnimatorName.Add("Man_Anim_Pose_KneelDown");
                listAnimatorName.Add("Man_Anim_Pose_DrawCircleCurse");
                listAnimatorName.Add("Man_Anim_Pose_MoonWalk");
                listAnimatorName.Add("Man_Anim_Pose_Christmas");
            }
            if (objAniamtion != null)
            {
                if (GOname == "Female")
                {
                    ReceiveMessages.addAnnimatorForFemale("PoseForFemale");
                }
                else
                {
                    ReceiveMessages.addAnnimatorForMale("PoseForMale");
                }
                
                Animator animator = objAniamtion.GetComponent<Animator>();

                // Remove does nothing if the name is not in the list, e.g. an empty pose name. For
                // Female with Girl_Anim_Pose_PoleDance the list drops from seven to six.
                listAnimatorName.Remove(animatorNames);

                // Any prop from the previous pose is destroyed before a new one is created for
                // pole dance or squat toilet, so switching to another pose leaves no prop.
                if (GOname == "Female")
                {
                    Destroy(GameObject.Find("SteelpipeForFemale"));
                }
                else
                {
                    Destroy(GameObject.Find("MatongForMale"));
                }
                

                if (animatorNames == "Girl_Anim_Pose_PoleDance")
                {
                    ReceiveMessages.CreatePrefab("SteelpipeForFemale", "Female");
                }

                if(animatorNames == "Man_Anim_Pose_SquatToilet")
                {
                    ReceiveMessages.CreatePrefab("MatongForMale", "Male");
                }

                PoseCamera(animatorNames);

                // Christmas poses are not recorded as the current pose name; every other pose name
                // is.
                if (animatorNames != "Girl_Anim_Pose_Christmas" && animatorNames != "Man_Anim_Pose_Christmas")
                {
                    ReceiveMessages.annimaitonNames = animatorNames;
                }
                else
                {
                    ReceiveMessages.annimaitonNames = string.Empty;
                }

                // Setting the chosen bool true and the remaining listed ones false leaves one
                // active pose parameter among this gender's listed poses.
                animator.SetBool(animatorNames, true);

                for (int i = 0; i < listAnimatorName.Count; i++)
                {
                    animator.SetBool(listAnimatorName[i].ToString(), false);
                }

            }
        }
        

    }

    /// <summary>
    /// Maps a pose name to its music and a camera position; an unrecognised name changes neither.
    /// Most poses put the camera at z 22.89, while PullNose moves it closer, to z 15.
    /// </summary>
    public void PoseCamera(string str)
    {
        gocamera = GameObject.Find("Main Camera");


        switch (str)
        {
            case "Girl_Anim_Pose_PullNose":
                PlayMusic("PullNose");
                gocamera.transform.position = new Vector3(0, -12.5f, 15);
                break;
            case "Man_Anim_Pose_PullNose":
                PlayMusic("PullNose");
                gocamera.transform.position = new Vector3(0, -12.5f, 15);
                break;
            case "Girl_Anim_Pose_MissADance":
                PlayMusic("MissADance");
                gocamera.transform.position = new Vector3(1.4f, -11.18f, 22.89f);
                break;
            case "Man_Anim_Pose_DrawCircleCurse":
                PlayMusic("DrawCircleCurse");
                gocamera.transform.position = new Vector3(0 , -12.5f, 22.77379f);
                break;
            case "Girl_Anim_Pose_DrawCircleCurse":
                PlayMusic("DrawCircleCurse");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.77379f);
                break;
            case "Man_Anim_Pose_KneelDown":
                PlayMusic("KneelDown");
                gocamera.transform.position = new Vector3(5, -14.1f, 22.77379f);
                break;
            case "Girl_Anim_Pose_RideDance":
                PlayMusic("RideDance");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
            case "Girl_Anim_Pose_NobodyDance":
                PlayMusic("NobodyDance");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
            case "Girl_Anim_Pose_PoleDance":
                PlayMusic("PoleDance");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
            case "Man_Anim_Pose_RideDance":
                PlayMusic("RideDance");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
            case "Man_Anim_Pose_MoonWalk":
                PlayMusic("MoonWalk");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
            case "Man_Anim_Pose_SquatToilet":
                PlayMusic("SquatToilet");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
            case "Girl_Anim_Pose_Christmas":
                PlayMusic("Christmas");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
            case "Man_Anim_Pose_Christmas":
                PlayMusic("Christmas");
                gocamera.transform.position = new Vector3(0, -12.5f, 22.89f);
                break;
        }
    }

    /// <summary>
    /// The "pose" type makes MusicPlayer loop the clip. Without an object named Audio, nothing
    /// plays.
    /// </summary>
    private void PlayMusic(string audioName)
    {
        if (GameObject.Find("Audio") != null)
        {
            MusicPlayer audioPlayer = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));  //获得音乐播放脚步  MusicPlayer
            audioPlayer.Play(audioName, "pose");
        }
    }
}

/*
 * Finds and hides the Female and Male objects at wake, then each frame shows or hides the GUI
 * buttons by scene name, drives the standby and breathing animation flags, and runs touch
 * rotation.
 */
using UnityEngine;

public class ReceiveCloth : MonoBehaviour {

    public static GameObject GoFemale;//通过代码指向Female对象
    public static GameObject GoMale;//通过代码指向Male对象

    /// <summary>
    /// Both lookups must run while the objects are still active, since GameObject.Find skips
    /// inactive objects.
    /// </summary>
    void Awake(){

        GoFemale = GameObject.Find("Female");
        GoMale = GameObject.Find("Male");
        GoFemale.SetActive(false);
        GoMale.SetActive(false);
    }

	void Update () {
		if(SceneSwitchingS.changeSceneName == "class_face"){
			GUISkinStyle.display = true;
			GetMessages.isHaveModelAnniamtion  = false;
		}
		else{
			GUISkinStyle.display = false;
		}
        
        AnimatorPlay.AnimatorForHave(ReceiveMessages.morphObjs);

        //播放待机
        if (GetMessages.bolStandby)
        {
            GetMessages.bolBreath = false;
            AnimatorPlay.AnimatorForStandby();
        }

        //播放呼吸
        if(GetMessages.bolBreath)
        {
            GetMessages.bolStandby = false;
            AnimatorPlay.AnimatorBreathEvent();
        }



        

        ObjectRotation.RotaionObject();
	}

}

/*
 * Debug panel of IMGUI buttons that send command strings to the ReceiveMessages component looked
 * up in Start. Each string is semicolon-separated key=value pairs starting with functionName. The
 * commands cover lighting, morph targets, clothes, scene and background changes, camera moves,
 * poses, screenshots and clothes zoom. The static ChangeClothFinnish follows a clothes change with
 * an EnterScene command.
 */
using UnityEngine;
using System;

public class SendMessageS : MonoBehaviour {

	/// <summary>
	/// Start assigns this by scene lookup, so any value set in the Inspector is overwritten.
	/// </summary>
	public ReceiveMessages re;

	// Use this for initialization
	void Start () {
		// An active GameObject named ReceiveMessages with this component must exist when Start
		// runs; if it doesn't, Find returns null and the GetComponent call throws.
		re=GameObject.Find("ReceiveMessages").GetComponent<ReceiveMessages>();
	}

	/// <summary>
	/// OnGUI can run several times per frame, but GUILayout.Button returns true only for the click
	/// event, so each press sends its commands once.
	/// </summary>
	void OnGUI(){

		if(GUILayout.Button("低")){
			re.getmessages("functionName=LightType;Value=1");
		}

		if(GUILayout.Button("眨眼")){
			// The eye morph targets are requested first, then the expressions from animation.txt,
			// in this order within one click.
			re.getmessages("functionName=ChangeMorphTargets;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=eye.txt");
			re.getmessages("functionName=LoadExpressions;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=animation.txt");
		}
		if(GUILayout.Button("远")){
			re.getmessages("functionName=isbolFar");
		}

		if(GUILayout.Button("女all")){
			// ChangeCloth takes a JSON folder, a file name and clothsName; other buttons pass
			// hairstyle or coat instead of all.
			re.getmessages("functionName=ChangeCloth;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=modeljson.txt;clothsName=all");
		}
		if(GUILayout.Button("男all")){
			re.getmessages("functionName=ChangeCloth;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=modeljson_M.txt;clothsName=all");
		}
		if(GUILayout.Button("男coat")){
			re.getmessages("functionName=ChangeCloth;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=testma.txt;clothsName=all");
		}

		if(GUILayout.Button("男hairstyle")){
			re.getmessages("functionName=ChangeCloth;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=modeljson_M.txt;clothsName=hairstyle");
		}

		if(GUILayout.Button("登场步")){
			re.getmessages("functionName=EnterScene");
		}
		if(GUILayout.Button("手放下")){
			re.getmessages("functionName=DownPlay");
		}
		if(GUILayout.Button("场景切换_class_touch")){
			// Logs the current second and millisecond as a start mark; Second wraps every minute,
			// so gaps read from these marks hold only within a minute.
			Debug.Log("Start"+DateTime.Now.Second+" "+DateTime.Now.Millisecond);
			re.getmessages("functionName=ChangeScene;SceneName=class_touch");

		}
		if(GUILayout.Button("场景切换_class_cloth")){
			Debug.Log("Start"+DateTime.Now.Second+" "+DateTime.Now.Millisecond);
			re.getmessages("functionName=ChangeScene;SceneName=class_cloth");

		}
		if(GUILayout.Button("场景切换_class_pose")){
			Debug.Log("Start"+DateTime.Now.Second+" "+DateTime.Now.Millisecond);
			re.getmessages("functionName=ChangeScene;SceneName=class_pose");

		}
		if(GUILayout.Button("场景切换_class_face")){
			Debug.Log("Start"+DateTime.Now.Second+" "+DateTime.Now.Millisecond);
			re.getmessages("functionName=ChangeScene;SceneName=class_face");
		}

		if(GUILayout.Button("背景切换1")){
			// The five background buttons differ only in the image file, and all target
			// class_pose.
			re.getmessages("functionName=changeBackground;path=E:/Unity/UnityProject/MIVETO/Assets/_Texutures/bg_pose_1.jpg;scceneName=class_pose");
		}
		if(GUILayout.Button("背景切换2")){
			re.getmessages("functionName=changeBackground;path=E:/Unity/UnityProject/MIVETO/Assets/_Texutures/bg_pose_2.jpg;scceneName=class_pose");
		}
		if(GUILayout.Button("背景切换3")){
			re.getmessages("functionName=changeBackground;path=E:/Unity/UnityProject/MIVETO/Assets/_Texutures/bg_pose_3.jpg;scceneName=class_pose");
		}
		if(GUILayout.Button("背景切换4")){
			re.getmessages("functionName=changeBackground;path=E:/Unity/UnityProject/MIVETO/Assets/_Texutures/bg_pose_4.jpg;scceneName=class_pose");
		}
		if(GUILayout.Button("背景切换5")){
			re.getmessages("functionName=changeBackground;path=E:/Unity/UnityProject/MIVETO/Assets/_Texutures/bg_pose_5.jpg;scceneName=class_pose");
		}
		if(GUILayout.Button("站中间")){
			re.getmessages("functionName=CameraMove;MoveType=MoveMiddle");
		}
		if(GUILayout.Button("站旁边")){
			re.getmessages("functionName=CameraMove;MoveType=MoveSide");
		}
		if(GUILayout.Button("圣诞nv")){
			// PoseDancePlay pairs SexCurr with an animation name; the buttons after the next one
			// all send Male.
			re.getmessages("functionName=PoseDancePlay;SexCurr=Female;DanceName=Girl_Anim_Pose_Christmas");

		}
		if(GUILayout.Button("圣诞nna")){
			re.getmessages("functionName=PoseDancePlay;SexCurr=Male;DanceName=Man_Anim_Pose_Christmas");

		}
		if(GUILayout.Button("AAAAAAAAAAAAAAAAman_qimawu")){
			re.getmessages("functionName=PoseDancePlay;SexCurr=Male;DanceName=Man_Anim_Pose_RideDance");

		}
		if(GUILayout.Button("AAAAAAAAAAAAAAAAAAAAman_koubi")){
			re.getmessages("functionName=PoseDancePlay;SexCurr=Male;DanceName=Man_Anim_Pose_PullNose");

		}
		if(GUILayout.Button("AAAAAAAAAAAAAAAAAAAAAAAAAAAAman_matong")){
			re.getmessages("functionName=PoseDancePlay;SexCurr=Male;DanceName=Man_Anim_Pose_SquatToilet");

		}
		if(GUILayout.Button("AAAAAAAAAAAAAman_huaquanquan")){
			re.getmessages("functionName=PoseDancePlay;SexCurr=Male;DanceName=Man_Anim_Pose_DrawCircleCurse");

		}
		if(GUILayout.Button("AAAAAAAAAAAAAAAAAAAAAAman_geiguile")){
			re.getmessages("functionName=PoseDancePlay;SexCurr=Male;DanceName=Man_Anim_Pose_KneelDown");

		}
		if(GUILayout.Button("aaaaaaaaaaaaaaaaaaaman_maikejiekexun")){
			re.getmessages("functionName=PoseDancePlay;SexCurr=Male;DanceName=Man_Anim_Pose_MoonWalk");

		}
		if(GUILayout.Button("Start")){
			// Sends four commands in this order: eye morphs, expressions, isbolFar, then the coat
			// from modeljson_M.txt. Start2 skips the first two, and Start3 also uses
			// modeljson.txt.
			re.getmessages("functionName=ChangeMorphTargets;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=eye.txt");
			re.getmessages("functionName=LoadExpressions;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=animation.txt");
			re.getmessages("functionName=isbolFar");
			re.getmessages("functionName=ChangeCloth;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=modeljson_M.txt;clothsName=coat");
		}
		if(GUILayout.Button("Start2")){
			re.getmessages("functionName=isbolFar");
			re.getmessages("functionName=ChangeCloth;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=modeljson_M.txt;clothsName=coat");
		}
		if(GUILayout.Button("Start3")){
			re.getmessages("functionName=isbolFar");
			re.getmessages("functionName=ChangeCloth;path=E:/Unity/UnityProject/MIVETO/Assets/Json;fileName=modeljson.txt;clothsName=coat");
		}

		if(GUILayout.Button("截图1")){
			// CaputerScreen gets only a file name, fileName1 to fileName5 across the five buttons.
			re.getmessages("functionName=CaputerScreen;fileName=fileName1");
		}
		if(GUILayout.Button("截图2")){
			re.getmessages("functionName=CaputerScreen;fileName=fileName2");
		}
		if(GUILayout.Button("截图3")){
			re.getmessages("functionName=CaputerScreen;fileName=fileName3");
		}
		if(GUILayout.Button("截图4")){
			re.getmessages("functionName=CaputerScreen;fileName=fileName4");
		}
		if(GUILayout.Button("截图5")){
			re.getmessages("functionName=CaputerScreen;fileName=fileName5");
		}
		// RepeatButton returns true on every OnGUI pass while it is held, so ClothsMove can be
		// sent several times per frame. MoveType is 1 here and 2 for the 缩小 button.
		if(GUILayout.RepeatButton("cloths_放大")){
			re.getmessages("functionName=ClothsMove;MoveType=1");
		}
		if(GUILayout.RepeatButton("cloths_缩小")){
			re.getmessages("functionName=ClothsMove;MoveType=2");
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Static and only writes a log line.
	/// </summary>
	public static void EnterSceneFinnish(){
		Debug.Log("aaaaaaaaaaaaaaaaa");
	}

	public static void ChangeClothFinnish(){
		// A static method cannot reach the re field, so the component is found by name again, with
		// the same precondition as Start.
		ReceiveMessages r=GameObject.Find("ReceiveMessages").GetComponent<ReceiveMessages>();
		r.getmessages("functionName=EnterScene");
	}
}

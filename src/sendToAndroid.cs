using UnityEngine;

#if UNITY_IPHONE   
#endif
using LitJson;


public class sendToAndroid : MonoBehaviour {

	public sendToAndroid(){}
	public static void SendMessagetoAndroid(string touchPoint,string sex){
		ReviceMessageFromUnity3D(touchPoint,sex);
	}


	public static void ReviceMessageFromUnity3D(string touchPoint,string sex){

		using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		jo.Call ("ReviceMessageFromUnity3D", touchPoint+":"+sex);

	}


	public static void NotifyIOSAnnimationFinish(){
		using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		jo.Call ("NotifyIOSAnnimationFinish","第一个Activity");

	}


	public static void ChangeClothFinnish(){
		ChangeClothFinishFromUnity3D();

	}
	public static void ChangeClothFinishFromUnity3D(){
		using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("ChangeClothFinishFromUnity3D","第二个Activity");

	}

	public static void EnterSceneFinnish(){
		EnterSceneFinishFromUnity3D();

	}
	public static void EnterSceneFinishFromUnity3D(){
		using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		jo.Call ("EnterSceneFinishFromUnity3D","第三个Activity");


	}

	public static void EnterTouchFinnish(){
		EnterTouchFinishFromUnity3D();

	}
	public static void EnterTouchFinishFromUnity3D(){
		using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		jo.Call ("EnterTouchFinishFromUnity3D","第三个Activity");


	}


	public static void EnterPoseFinnish(){
		EnterPoseFinishFromUnity3D();

	}
	public static void EnterPoseFinishFromUnity3D(){
		using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		jo.Call ("EnterPoseFinishFromUnity3D","第三个Activity");

	}


}

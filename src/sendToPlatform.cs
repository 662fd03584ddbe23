/*
 * Tells the Android host activity that a cloth change has finished by calling its
 * ChangeClothFinishFromUnity3D method through Unity's Java bridge; on other platforms nothing
 * happens.
 */
using UnityEngine;

public class sendToPlatform : MonoBehaviour {

	public static void ChangeClothFinnish(){
		
		if(Application.platform == RuntimePlatform.Android){
			ChangeClothFinishFromUnity3D_Android();
		}
	}

	static void ChangeClothFinishFromUnity3D_Android(){
        using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
        using AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

      

        jo.Call("ChangeClothFinishFromUnity3D", new object[] { "第二个Activity" }); 
	}	
}

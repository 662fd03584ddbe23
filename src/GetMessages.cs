/*
 * Holds static handlers that turn parsed command parameters, a string-to-string dictionary, into
 * actions on the model, face morphs, scene, background, audio and lighting, plus static flags that
 * other scripts read each frame. Each handler reads its expected key straight from the dictionary,
 * so a missing key throws KeyNotFoundException. Values are compared as strings, with "1" choosing
 * one branch and anything else the other. ChangeClothobject resets the visible model, its morph
 * state and the animation flags before handing the JSON content to GetModelJson. The
 * bolVolumeChange flag set by ChangeVolume gates ChangeMusicVolume.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetMessages : MonoBehaviour {

    static public bool bNeedRefresh = false;

    /// <summary>
    /// ReceiveCloth.Update plays standby while this is true and clears bolBreath, and plays
    /// breathing while bolBreath is true and clears this, so the two act as a pair that excludes
    /// each other.
    /// </summary>
    static public bool bolStandby = false;
    
    static public bool bolLightType = false;

    static public bool bolVolumeChange = true;

    static public bool androidorios = false;//标记是否是安卓

    /// <summary>
    /// 点击某个换装Ui后动作
    /// </summary>
    static public bool isHaveModelAnniamtion = false;

    static public bool bolBreath = false;
	
	/// <summary>
	/// 隐藏模型
	/// </summary>
	public static void HideModelEvent(){	
		// The check is against CreateCloth.currentModle, so nothing is hidden before a model has
		// been created.
		if(CreateCloth.currentModle != null){
			ObjectRotation.modelobj.SetActive(false);
		}
	}	
				
	/// <summary>
	/// 人物位置拉远拉近
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public static void ClothsMoveEvent(Dictionary<string,string> paraDic,Move moobj){
		// MoveType "1" moves one way and any other value the other; GUISkinStyle sends this
		// repeatedly while its button is held.
		string typeTemp = paraDic["MoveType"];
		//移动的旋按钮，一直移动
		if(typeTemp == "1"){
			moobj.FarAndNear(true);
		}
		else{
			moobj.FarAndNear(false);
		}		
	}
	
	/// <summary>
	/// 旋转一直转移事件
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public static void RoationMoveEvent(Dictionary<string,string> paraDic,Move moobj){
		string roationTemp = paraDic["RoationType"];
		if(roationTemp == "1"){
			moobj.RepeatRotation(true);
		}
		else{
			moobj.RepeatRotation(false);
		}		
	}

    /// <summary>
    /// 安卓截图
    /// </summary>
    /// <param name="paraDic"></param>
    public static void CaptureScreenshot(Dictionary<string, string> paraDic)
    {
        string fileName = paraDic["fileName"];
        // The .png extension is appended here, so fileName is expected without one.
        Application.CaptureScreenshot(fileName + ".png");
    }

    /// <summary>
    /// 调整面部
    /// </summary>
    /// <param name="paraDic"></param>
    /// <param name="morphObj"></param>
    public static void CallFace(Dictionary<string, string> paraDic, MorphTargets morphObj)
    {

        string path = paraDic["path"];
        // The path is converted by GetModelJson.SetMorphValue and the result applied as a face
        // change; FaceAnimEvent uses the same conversion for animated changes.
        morphObj.FaceInfoChange(GetModelJson.SetMorphValue(path));
    }

    /// <summary>
    /// 重置面部
    /// </summary>
    /// <param name="morphObj"></param>
    public static void ResetCallFace(MorphTargets morphObj)
    {
        morphObj.ReSetMorph();
    }

    /// <summary>
    /// 面部动画
    /// </summary>
    public static void FaceAnimEvent(Dictionary<string, string> paraDic, MorphTargets morphObj)
    {
        string path = paraDic["path"];
        morphObj.FaceAnimInfo(GetModelJson.SetMorphValue(path));
    }	
    /// <summary>
    /// 隐藏换装后的模型
    /// </summary>
    /// <param name="paraDic"></param>
    /// <param name="morphObj"></param>
	public static void ChangeClothobject(Dictionary<string,string> paraDic,MorphTargets morphObj){

        //增加验证标记
        isHaveModelAnniamtion = false;
		// When a model exists it is shown, standby and breathing are stopped, it is put in T-pose
		// with its rotation reset, and its morph targets are reset with both mesh caches replaced
		// by empty dictionaries so the next model builds fresh ones.
		if(CreateCloth.currentModle != null){
			ObjectRotation.modelobj.SetActive(true);
            bolStandby = false;
            bolBreath = false;
			CreateCloth.AnimatorTposeEvent();
            ObjectRotation.Rotation(ObjectRotation.modelobj);
            morphObj.ReSetMorph();
            morphObj.sourceMeshDic = new Dictionary<string, Mesh>();
            morphObj._workingMeshDic = new Dictionary<string, Mesh>();    
		}
		//----------增加判断--------
		AnimatorPlay.isClothsMusic = true;//判断是不是换装音乐
		// clothsName is recorded before GetJsonInfo runs, so it is already in place when the JSON
		// is parsed.
		string fileContent = paraDic["fileContent"];//存储的json
		CreateCloth.clothsName = paraDic["clothsName"];//记录下该换装的名字
		GetModelJson.GetJsonInfo(fileContent);
	}
	
	
	/// <summary>
	/// 场景切换
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public static void ChangeScene(Dictionary<string,string> paraDic,MorphTargets morphObj){
		//获取场景的名字
		string sceneName = paraDic["SceneName"];
		//切换场景
		SceneSwitchingS.ChangeScene(sceneName,morphObj);
	}
	
	
	/// <summary>
	/// 换背景
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public static void ChangeBackGroundPath(Dictionary<string,string> paraDic){
        //获取背景贴图的路径
		 string backgroundPath = paraDic["path"];  
		 // An empty path leaves the current background unchanged.
		 if(backgroundPath != string.Empty)
		 {
			BackGround.TexturesLoad(backgroundPath); 
		 }            

	}
	
	/// <summary>
	/// 打开关闭声音
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public static void ChangeVolume(Dictionary<string,string> paraDic){
		//获取音量的值
		string volume = paraDic["Volume"];  
		// Only "1" turns sound on; the result is kept in bolVolumeChange for ChangeMusicVolume and
		// pushed to the MusicPlayer on the Audio object when that object exists.
		if(volume != "1"){
			//关闭音量
			//如果关闭声音必须把背景音乐转变为false
			bolVolumeChange = false;
		}  
		else{
			//打开声量
			//如果打开声音必须把背景音乐转变为true
			bolVolumeChange = true;
		}
		//判断场景中是否存在该组件
		if(GameObject.Find("Audio") != null){
			//找到该组件
			MusicPlayer musicpalyer = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
			//把音量值传入到组件中
			musicpalyer.Volume(bolVolumeChange);
		}
		
	}
	
	/// <summary>
	/// 关闭音量后再次打开背景音乐显示，在ChangeVolume方法中调用
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public static void ChangeMusicVolume(Dictionary<string,string> paraDic){
		// Does nothing while sound is off, so music is only restarted or muted after ChangeVolume
		// has enabled sound.
		if(bolVolumeChange){//点关闭声音之前没有换过装，则关闭声音后，再次打开声音有背景音乐声音
			//获取音量的值
			string volume = paraDic["Volume"];  
			bool bol = true;
			if(volume != "1"){
				bol = false;	
			}
			else{
				//打开背景音乐
				ReceiveMessages otherRe = GameObject.Find("ReceiveMessages").GetComponent<ReceiveMessages>();//查找脚本
				// Turning music on restarts the ChangeCloth track as a loop before the player's
				// music volume is set.
				otherRe.MusicPathEvent("ChangeCloth","Loop");//调用脚本方法
				bol = true;	
			}
			//判断场景中是否存在该组件
			if(GameObject.Find("Audio") != null){
				//找到该组件
				MusicPlayer musicpalyer = (MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
				//把音量值传入到组件中
				musicpalyer.MusicVolume(bol);
			}
		}
	}
	
	/// <summary>
	/// 光线改变事件
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public static void ChangeLight(Dictionary<string,string> paraDic){
		//获取值
		string type = paraDic["Value"];
		// Only "1" leads to a light change, because PrefabObjectCreate.lightchange ignores false
		// and leaves the current light in place.
		if(type == "1"){
			bolLightType = true;	
		}
		else{
			bolLightType = false;
		}
		PrefabObjectCreate.lightchange(bolLightType);
	}
}

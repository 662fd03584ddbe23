/*
 * Receives semicolon-separated key=value commands from the host, sends each one to a handler, and
 * drives a dressable avatar frame by frame in Update. A clothing change runs through
 * ChangeClothpath, generateBones (which may load a new skeleton), generateBodyList and one
 * generatechild coroutine per part. Each coroutine downloads a bundle, turns its bytes into a
 * second bundle and instantiates the part, then appends its submeshes, materials, bones and vertex
 * offsets to shared lists. Update waits until every listed part has arrived, then combines them
 * into one SkinnedMeshRenderer on currentRunningModle, swaps in hair, glasses and the new body,
 * and picks an animator. Between loads Update steps animator states, blinks, feeds animation time
 * into morph targets, moves the camera and turns the body on touch. Much of the state is static,
 * and objects such as "Morph", "Female" and "Male" are found by name.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReceiveMessages:MonoBehaviour
{
	/// <summary>
	/// Set by generateBones: true when a fresh skeleton named "NewFemale"/"NewMale" was just
	/// instantiated, false when parts go onto the existing body; Update and GetPathLIst branch on
	/// it.
	/// </summary>
	bool isDestroy = false;
	public MorphTargets eyeL;//左眼对象
	public MorphTargets eyeR;//右眼对象
	public MorphTargets skin;//皮肤对象
	public MorphTargets sock;//袜子对象
	public MorphTargets teethLower;//下牙对象
	public MorphTargets teethUpper;//上牙对象
	public MorphTargets tongue;//舌头对象
	public GameObject Campositionstart ;//远
	public GameObject Cam;
	public GameObject Campositionend ;//近
	public GameObject Camstart ;
	bool bolMoveSide = false;
	bool iscam = false;
	public Background ChangeBackGroup;
	public Animation animator;

	public GetModelJson ModelJson;//GetModelJson类
	public Background Background;
	public GameObject runTimeModle;//执行对象
	public GameObject currentModle;//当前更换换装的model
	/// <summary>
	/// The body that parts are combined onto; assigned only when generateBones instantiates a
	/// skeleton, and renamed from "NewFemale"/"NewMale" to "Female"/"Male" once the build
	/// completes.
	/// </summary>
	public static GameObject currentRunningModle;
	/// <summary>
	/// Each offset counts the vertices of every combine instance added before that feature's part,
	/// so the offsets depend on the order in which part downloads finish; HeadChanged copies them
	/// into MorphTargets' statics.
	/// </summary>
	public int nSkinIdx;//皮肤索引
	public int nEyeLIdx;//左眼索引
	public int nEyeRIdx;//右眼索引
	public int nTeethUpperIdx;//上牙索引
	public int nTeethLowerIdx;//下牙索引
	public int nSockIdx;//袜子索引
	public int nTongueIdx;//舌头索引
	/// <summary>
	/// Each flag stops its offset from growing once the matching part (head, eye_l, eye_r, teeth_u,
	/// teeth_d, mouth, tongue) has contributed its first instance.
	/// </summary>
	public bool bSkinFound=false;
	public bool bEyeLFound=false;//左眼查找
	public bool bEyeRFound=false;//右眼查找
	public bool bTeethUpperFound=false;//上牙查找
	public bool bTeethLowerFound=false;//下牙查找
	public bool bSockFound=false;
	public bool bTongueFound=false;
	
	public MorphTargets morphObj;//morph对象
	/// <summary>
	/// Set whenever morph progress changes; Update calls morphObj.SetMorph once and clears it, so
	/// several changes in one frame cost one rebuild.
	/// </summary>
	public bool bNeedRefresh=false;
	/// <summary>
	/// Scratch values, overwritten by Update and the animation helpers each time they are used.
	/// </summary>
	public static Animator animatorName;
	public static AnimatorStateInfo StateInfo;
	/// <summary>
	/// Defaults are set in Start; LoadVertexPositions replaces each with the three scaled floats
	/// stored after that feature's vertices.
	/// </summary>
	public Vector3 eyeLOri;
	public Vector3 eyeROri;
	public Vector3 teethUpperOri;
	public Vector3 teethLowerOri;
	public List<string> clothslist;
	public PoseDance PoseDances;
	/// <summary>
	/// Set by the "isbolFar" command and consumed by the next completed build, which places the
	/// camera at Camstart and arms SceneFinnish.
	/// </summary>
	bool isbolFar = false;
	/// <summary>
	/// Lets Update send EnterSceneFinnish only once, when the walk clip has played through after a
	/// far-view build.
	/// </summary>
	bool SceneFinnish = false;
	

	/// <summary>
	/// Each is 0 or 1, set when the hair or glasses part is ready; they are added to the part count
	/// that Update compares with bodyList, since those parts add no combine instances.
	/// </summary>
	int hairCount;
	int eyeglassesCount;
	bool isClothsMusic = false;
	GameObject GbHair;
	/// <summary>
	/// Whether the last hair or glasses part was downloaded anew (true) or taken from Instanceslist
	/// (false); Update activates a new one and looks up a reused one.
	/// </summary>
	bool bolhair = false;
	bool boleyeglasses = false;
	/// <summary>
	/// Set by ClothsAnimator; Update waits for the breath state once, then starts the clothing clip
	/// named by ClothsName.
	/// </summary>
	bool bolDress = false;
	Vector3 vHairStyleposition = new Vector3 (0.0f, 0.0f, 0.0f);
	GameObject Gbeyeglasses;

	/// <summary>
	/// Part instances keyed by part name, with hair and glasses under "newhairstyle" and
	/// "neweyeglasses"; emptied when a new skeleton loads, and a part whose bundle file name was
	/// already loaded is taken from here instead of downloaded.
	/// </summary>
	public static Dictionary<string,GameObject> Instanceslist=new Dictionary<string,GameObject>();
	
	public static List<string> oldbodyList=new List<string>();
	public Dictionary<string, string> currentConfiguration = new Dictionary<string, string>();
	/// <summary>
	/// Filled by generatechild with one entry per submesh; Update sets these lists to null after a
	/// build and ChangeClothpath recreates them, so Update's null test gates the build.
	/// </summary>
	public List<CombineInstance> combineInstances = new List<CombineInstance>();
	public List<Material> materials = new List<Material>();
	public List<string> bodyList = new List<string>();
	public List<Transform> Bodybones = new List<Transform>();
	public List<string> bodyinfo = new List<string>();
	
	/// <summary>
	/// Blink countdown: Update lowers it by one per frame while a model is current and wraps it
	/// from -1 back to 150; values 18 down to 0 play a blink, and setting it to 20 starts a blink
	/// two frames later.
	/// </summary>
	public static int timeInterval = 150;
	/// <summary>
	/// Frames spent in the idle clothing cycle; 300, 600 and 900 start the coat, pants and shoes
	/// clips, and 900 resets it to 0.
	/// </summary>
	public static int animationCount = 0;
	/// <summary>
	/// Name of the finished body, "Female" or "Male", or empty before the first build;
	/// generateBones loads a new skeleton when the requested body differs from it.
	/// </summary>
	public static string CreateGOName=string.Empty;
	/// <summary>
	/// Animator parameter whose clip currently drives morph progress in Update; empty means no
	/// morph is driven.
	/// </summary>
	public static string annimaitonNames = string.Empty;
	public static float annimaitonTime = 0.0f;
	/// <summary>
	/// Blink curves of 19 values each, read at index 18 - timeInterval and mapped by v*0.9+0.1 into
	/// 0.1..1.0; the right eye uses its own curve.
	/// </summary>
	public float[] fMorphValEyeLClosed = {0.000f,0.050f,0.100f,0.150f,0.200f,0.275f,0.350f,0.425f,0.500f,0.625f,0.750f,0.875f,1.000f,0.750f,0.500f,0.250f,0.000f,0.000f,0.000f};
	public float[] fMorphValEyeRClosed = {0.000f,0.125f,0.250f,0.375f,0.500f,0.575f,0.650f,0.725f,0.800f,0.850f,0.900f,0.950f,1.000f,0.875f,0.750f,0.625f,0.500f,0.250f,0.000f};
	public string str = string.Empty; 
	public static bool isHaveFemaleAnniamtion = false;
	public static bool isHaveMaleAnniamtion = false;
	public static bool bolanimdown = false;
	public static bool bolMoveMiddle = false;
	public static bool bolMiddleandSide = false;
	float fHeadWidth=1.0f,fHeadHeight=1.0f,fHeadDepth=1.0f;
	/// <summary>
	/// Bundle file names of the current and previous part loads; GetPathLIst checks a part against
	/// the previous list.
	/// </summary>
	public List<string>pathNameList=new List<string>();
	public List<string>oldpathNameList=new List<string>();
	//动态加载模式换装
	public string ClothsName = string.Empty;
	/// <summary>
	/// Last animator prefab applied to either body, shared by both add helpers; reset to empty when
	/// a new skeleton loads, so the next request always applies.
	/// </summary>
	public static string oldanimatorName = string.Empty;
	public static string oldprefab = string.Empty;
	string clothsMusic = string.Empty;
	/// <summary>
	/// Static request flag; Update switches the running body to the breath controller and clears
	/// it.
	/// </summary>
	public static bool isStandby = false;
	/// <summary>
	/// While set, Update polls until the loaded level equals ChangeSceneName, then finishes the
	/// switch.
	/// </summary>
	public static bool isChangeScene = false;
	static string ChangeSceneName = string.Empty;
	public static bool bolVolumeChange = true;//声音
	public static bool bolLightType = false;//灯光
	/// <summary>
	/// Fixed starting origins for the eyes and teeth, used until a feature file supplies its own.
	/// </summary>
	void Start()
	{
		eyeLOri = new Vector3(-12.474852f,-13.758571f,18.180891f);
		eyeROri = new Vector3(12.548361f,-13.758571f,18.234371f);
		teethUpperOri = new Vector3(0.000000f,0.000000f,-8.974569f);
		teethLowerOri = new Vector3 (0.000000f,0.000000f,-11.980708f);
	}
	/// <summary>
	/// Passes the raw command string through message to SendMessage, so every host command goes
	/// through one parser.
	/// </summary>
	public void getmessages(string str){
		message(str);
	}//接“FrameworkManager”类的回调

	/// <summary>
	/// Commands come from the host as "key=value;key=value" with a required functionName key. The
	/// value is everything after the first '='. A pair without '=' fails on paras[1], a repeated
	/// key throws on Add, and an unknown functionName is ignored.
	/// </summary>
	public void SendMessage(string parms)
	{
		// Example: "functionName=ChangeVolume;Volume=1" parses to functionName "ChangeVolume" and
		// Volume "1", and ChangeVolume is called.
		Dictionary<string,string> paraDic=new Dictionary<string,string>();
		string[] parmsList = parms.Split (';');
		foreach(string parmsInfo in parmsList){
			string[] paras = parmsInfo.Split (new char[]{'='}, 2);
			string key = paras[0];
			string value = paras[1];
			paraDic.Add(key,value);
		}

		// A command without a functionName key throws here, before any handler runs.
		string functionName = paraDic ["functionName"];
		// The "isbolFar" case only sets a flag, which takes effect when the next clothing build
		// completes in Update.
		switch (functionName) {
		case "LightType":
			ChangeLight(paraDic);
			break;
		case "ChangeVolume":
			ChangeVolume(paraDic);
			break;
		case "ClothsMove":
			ClothsMoveEvent(paraDic);
			break;
		case "isbolFar":
			isbolFar = true;
			break;
		case "CaputerScreen":
			CaputerScreen(paraDic);
			break;
		case "PoseDancePlay":
			PoseDancePlay(paraDic);
			break;
		case "changeBackground":
			changeBackgroundpath(paraDic);
			break;
		case "loadNewFace":
			loadNewFace(paraDic);
			break;
		case "loadSkinModel":
			loadSkinModel(paraDic);
			break;
		case "loadSkinTexture":
			loadSkinTexture(paraDic);
			break;
		case "loadEyeLModel":
			loadEyeLModel(paraDic);
			break;
		case "loadEyeLTexture":
			loadEyeLTexture(paraDic);
			break;
		case "loadEyeRModel":
			loadEyeRModel(paraDic);
			break;
		case "loadEyeRTexture":
			loadEyeRTexture(paraDic);
			break;
		case "loadTeethUpperModel":
			loadTeethUpperModel(paraDic);
			break;
		case "loadTeethUpperTexture":
			loadTeethUpperTexture(paraDic);
			break;
		case "loadTeethLowerModel":
			loadTeethLowerModel(paraDic);
			break;
		case "loadTeethLowerTexture":
			loadTeethLowerTexture(paraDic);
			break;
		case "loadSockModel":
			loadSockModel(paraDic);
			break;
		case "loadSockTexture":
			loadSockTexture(paraDic);
			break;
		case "loadTongueModel":
			loadTongueModel(paraDic);
			break;
		case "loadTongueTexture":
			loadTongueTexture(paraDic);
			break;
		case "ChangeCloth":
			ChangeClothobject(paraDic);
			break;
		case "ChangeScene":
			ChangeScene(paraDic);
			break;
		case "ChangeMorphTargets":
			ChangeMorphTargets(paraDic);
			break;
		case "CallSpeak":
			callSpeak(paraDic);
			break;
		case "LoadExpressions":
			LoadExpressions(paraDic);
			break;
		case "CallMorph":
			CallMorph(paraDic);
			break;
		case "EnterScene":
			EnterSceneEvent();
			break;
		case "DownPlay":
			DownPlayEvent();
			break;
		case "CameraMove":
			CameraMoveEvent(paraDic);
			break;
		}
	}

	/// <summary>
	/// MoveType "1" passes true to FarAndNear on the Move component of "Main Camera"; any other
	/// value passes false.
	/// </summary>
	void ClothsMoveEvent(Dictionary<string,string> paraDic){
		string MoveType = paraDic ["MoveType"];
		Move move=(Move)GameObject.Find("Main Camera").GetComponent(typeof(Move));
		if (MoveType == "1") {
			move.FarAndNear(true);
		} else {
			move.FarAndNear(false);
		}
	}
	void CallMorph(Dictionary<string,string> paraDic){
		// float.Parse follows the current culture, so the host's decimal separator must match it;
		// the value goes to the named attribute of the MorphTargets on "Morph".
		float value = float.Parse (paraDic ["value"]);
		MorphTargets morph=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));
		morph.SetMorphValue (paraDic ["attribute"], value);
	}

	/// <summary>
	/// Destroys the objects named "GameObject1" and "GameObject" at the end of the frame.
	/// </summary>
	void head(string Message){
		GameObject.Destroy(GameObject.Find("GameObject1"),0f);
		GameObject.Destroy(GameObject.Find("GameObject"),0f);
	}

	/// <summary>
	/// Hands folder and file name to the MorphTargets on "Morph", the object that Update renames
	/// from "NewMorph" when one appears.
	/// </summary>
	void LoadExpressions(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		string fileName = paraDic ["fileName"];
		MorphTargets morph=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));
		morph.LoadAnimationFile (path,fileName);
	}
	
	/// <summary>
	/// ".png" is appended to fileName, so "shot" is saved as "shot.png".
	/// </summary>
	void CaputerScreen(Dictionary<string,string> paraDic){
		string fileName = paraDic ["fileName"];
		Application.CaptureScreenshot (fileName+".png");
	}
	
	/// <summary>
	/// A new PoseDance is created for each request; an empty DanceName creates it but plays
	/// nothing.
	/// </summary>
	void PoseDancePlay(Dictionary<string,string> paraDic){
		string SexCurr = paraDic ["SexCurr"];
		string DanceName = paraDic ["DanceName"];
		PoseDances = new PoseDance ();
		if (DanceName != string.Empty) {
			PoseDances.PlayPoseDance (SexCurr, DanceName);
		}
	}
	
	/// <summary>
	/// path is a prefix joined directly to fixed file names, so it needs its trailing separator,
	/// e.g. "face/" gives "face/skinImg.png"; skin alone uses LoadTexturesColorNorm, and the other
	/// six features use LoadTextures.
	/// </summary>
	void loadNewFace(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		skin.LoadVertexPositions(path + "BinskinObj2U3dOrder.txt");
		skin.LoadTexturesColorNorm(path + "skinImg.png");

		eyeL.LoadVertexPositions(path + "BineyeLObj2U3dOrder.txt");
		eyeL.LoadTextures(path + "eyeLImg.png");
		
		eyeR.LoadVertexPositions(path + "BineyeRObj2U3dOrder.txt");
		eyeR.LoadTextures(path + "eyeRImg.png");
		
		teethUpper.LoadVertexPositions(path + "BinteethUpperObj2U3dOrder.txt");
		teethUpper.LoadTextures(path + "teethUpperImg.png");
		
		teethLower.LoadVertexPositions(path + "BinteethLowerObj2U3dOrder.txt");
		teethLower.LoadTextures(path + "teethLowerImg.png");
		
		sock.LoadVertexPositions(path + "BinsockObj2U3dOrder.txt");
		sock.LoadTextures(path + "sockImg.png");
		
		tongue.LoadVertexPositions(path + "BintongueObj2U3dOrder.txt");
		tongue.LoadTextures(path + "tongueImg.png");
	}

	/// <summary>
	/// Each load*Model or load*Texture handler passes its path unchanged to one feature field:
	/// LoadVertexPositions for models, LoadTextures for textures.
	/// </summary>
	void loadSkinModel(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		skin.LoadVertexPositions(path);
	}
	void loadSkinTexture(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		skin.LoadTextures(path);
	}
	
	void loadEyeLModel(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		eyeL.LoadVertexPositions(path);
	}
	
	void loadEyeLTexture(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		eyeL.LoadTextures(path);
	}
	
	void loadEyeRModel(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		eyeR.LoadVertexPositions(path);
	}
	
	void loadEyeRTexture(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		eyeR.LoadTextures(path);
	}
	
	void loadTeethUpperModel(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		teethUpper.LoadVertexPositions(path);
	}
	
	void loadTeethUpperTexture(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		teethUpper.LoadTextures(path);
	}
	
	void loadTeethLowerModel(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		teethLower.LoadVertexPositions(path);
	}
	
	void loadTeethLowerTexture(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		teethLower.LoadTextures(path);
	}
	
	void loadSockModel(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		sock.LoadVertexPositions(path);
	}
	
	void loadSockTexture(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		sock.LoadTextures(path);
	}
	
	void loadTongueModel(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		tongue.LoadVertexPositions(path);
	}

	void loadTongueTexture(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		tongue.LoadTextures(path);
	}
	
	void message(string msg){
		SendMessage (msg);
	}//调用发送方法	

	/// <summary>
	/// Same lookup of the "Morph" object as LoadExpressions, passing a morph file location to
	/// LoadMorphFile.
	/// </summary>
	void ChangeMorphTargets(Dictionary<string,string> paraDic){
		string path = paraDic ["path"];
		string fileName = paraDic ["fileName"];
		MorphTargets morph=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));	
		morph.LoadMorphFile (path,fileName);
	}

	/// <summary>
	/// With a current body it first switches back to the breath controller, clears bolanimdown and
	/// turns the body to face front, so the old clothing cycle stops before the new parts load.
	/// </summary>
	void ChangeClothobject(Dictionary<string,string> paraDic){
		if(currentModle != null){

			TouchDetect.isHit = false;
			bolanimdown = false;
			if(currentModle.name == "Female"){
				addAnnimatorForFemale("BreathForFemale");
			}
			else if(currentModle.name == "Male"){
				addAnnimatorForMale("BreathForMale");
			}
			Rotation(currentModle);
		}
		// Clearing both flags stops Update from feeding animation time into morphs until
		// TopeAnimator or ClothsAnimator sets one again.
		isHaveFemaleAnniamtion = false;
		isHaveMaleAnniamtion = false;
		//保存衣服id和路径信息
		string path = paraDic ["path"];
		string fileName = paraDic ["fileName"];
		ClothsName = string.Empty;
		ClothsName = paraDic ["clothsName"];
		// Example: path "a" and fileName "b" give "a/b" for GetModelJson.
		string AssetPath = path + "/" + fileName;
		//取得模型信息
		ChangeClothpath(AssetPath);
	}
	//换装开始
	public void ChangeClothpath(string path){

		// Offsets are zeroed both here and in MorphTargets' statics, and the found flags cleared,
		// so generatechild counts them up again from the first part.
		nSkinIdx=0;
		MorphTargets.nSkinIdx=0;
		nEyeLIdx=0;
		MorphTargets.nEyeLIdx=0;
		nEyeRIdx=0;
		MorphTargets.nEyeRIdx=0;
		nTeethUpperIdx=0;
		MorphTargets.nTeethUpperIdx=0;
		nTeethLowerIdx=0;
		MorphTargets.nTeethLowerIdx=0;
		nSockIdx=0;
		MorphTargets.nSockIdx=0;
		nTongueIdx=0;
		MorphTargets.nTongueIdx=0;
		bSkinFound=false;
		bEyeLFound=false;
		bEyeRFound=false;
		bTeethUpperFound=false;
		bTeethLowerFound=false;
		bSockFound=false;
		bTongueFound=false;
		
		// Fresh lists reset Update's part count; until generatechild adds instances, partCount is
		// 0 and no build happens.
		combineInstances=new List<CombineInstance>();
		materials=new List<Material>();
		
		Bodybones=new List<Transform>();
		bodyList = new List<string>();
		ModelJson = new GetModelJson ();
		bodyinfo = ModelJson.GetJsonInfo(path);

		// Description layout (GetModelJson.GetJsonInfo): [0] body name ("Female"/"Male"), [1] head
		// model folder, [2] bone bundle path, then entries "bundlePath;partName". An empty or "null"
		// body name cancels the load, and empty or "null" parts are skipped.
		string[] infoArr = bodyinfo.ToArray();
		str = infoArr[0].ToString();
		string headModelPath = infoArr[1].ToString();
		string BonePath = infoArr[2].ToString();
		if((!string.IsNullOrEmpty(str))&&(str != "null")){
			for(int i = 3; i<infoArr.Length;i++){
				string part = infoArr[i].ToString();
				if((!string.IsNullOrEmpty(part))&&(part != "null")){
					bodyList.Add(part);
				}
			}
            // generateBones runs as a coroutine, so this method returns before any part is loaded,
            // and Update finishes the change.
            StartCoroutine(generateBones(bodyList, headModelPath, str, BonePath));
		}
	}
	//换装结束
	void Update(){
		// Runs every frame, releasing assets that nothing references any more.
		Resources.UnloadUnusedAssets();
		// The host is told the pose or touch scene is ready only once loadedLevelName matches, and
		// the stored light choice is applied again in the new level.
		if(isChangeScene){
			string LoadedLevelName = Application.loadedLevelName;
			if(ChangeSceneName == LoadedLevelName){
				switch(LoadedLevelName){
				case "class_pose":
					sendToAndroid.EnterPoseFinnish();
					break;
				case "class_touch":
					sendToAndroid.EnterTouchFinnish();
					break;
				default:
					break;
				}
				lightchange(bolLightType);
				ChangeSceneName = string.Empty;
				isChangeScene = false;
			}
		}
		// An object named "NewMorph" replaces "Morph": the old one is destroyed, the new one takes
		// the name, and the ReceiveMessages object's morphObj points at its MorphTargets, so
		// lookups by "Morph" keep working.
		if(GameObject.Find("NewMorph") != null){
			GameObject newMorph = GameObject.Find("NewMorph");
			GameObject.Destroy(GameObject.Find("Morph"));
			newMorph.name = "Morph";

			ReceiveMessages rm=(ReceiveMessages)GameObject.Find("ReceiveMessages").GetComponent(typeof(ReceiveMessages));
			MorphTargets mt=(MorphTargets)newMorph.GetComponent(typeof(MorphTargets));
			rm.morphObj = mt;
		}
		
		// The combined mesh is built only when every listed part has arrived: the number of parts
		// combined (one instance with submesh 0 each) plus hair and glasses count must equal
		// bodyList.Count.
		if((bodyList != null)&&(materials != null)){
			bool bol = true;
			int partCount = combineInstances.Count(ci => ci.subMeshIndex == 0) + hairCount + eyeglassesCount;
			if(bodyList.Count == partCount&&partCount!=0){
				// Every entry other than hair or glasses must also exist in the scene under its
				// part name, which generatechild gives each instance.
				foreach(string s in bodyList){
					if(s != null){
						string[] bodys=s.Split(';');
						string bodyName = bodys[1].ToString();
						if((bodyName != "hairstyle")&&(bodyName != "eyeglasses")){
							GameObject go=GameObject.Find(bodyName);
                            if (go == null) {
                                bol = false;
                            }
						}
					}
				}
				if (bol && bodyList.Count > 0) {
					SkinnedMeshRenderer smr=null;
					// The body gets its SkinnedMeshRenderer on the first build and reuses it after
					// that; each build replaces its shared mesh with a new Mesh.
					if (currentRunningModle.GetComponent<SkinnedMeshRenderer>() == null) {
						smr=currentRunningModle.AddComponent<SkinnedMeshRenderer>();
					} else {
						smr=currentRunningModle.GetComponent<SkinnedMeshRenderer>();
					}
					smr.sharedMesh=new Mesh();
					// With mergeSubMeshes false each instance becomes its own submesh, and with
					// useMatrices false vertices are used as stored rather than moved by part
					// transforms; materials and bones were appended part by part in the same order
					// as the instances.
					smr.sharedMesh.CombineMeshes(combineInstances.ToArray(),false,false);
					smr.materials=materials.ToArray();
					smr.bones=Bodybones.ToArray();
					// rootBone ends up as the last child named "Bip001", since the loop does not
					// stop at the first match.
					Transform[] t=currentRunningModle.GetComponentsInChildren<Transform>();
					foreach(Transform child in t){
						if(child.name == "Bip001"){
							smr.rootBone=child;
						}
					}
					// Newly downloaded hair is activated; reused hair is fetched from
					// Instanceslist. In both cases it is parented to the head bone, whose path
					// includes Spine2 on the female skeleton but not on the male.
					if(hairCount == 1){
						if(bolhair){
							GbHair.SetActive(true);
						}else{
							GbHair=Instanceslist["newhairstyle"];
						}

						// A freshly loaded skeleton is still called "NewFemale" or "NewMale" until
						// the renaming further down, so the name to match depends on isDestroy.
						string fStr = string.Empty;
						string mStr = string.Empty;
						if(isDestroy==false){
							fStr = "Female";
							mStr = "Male";
						}else{
							fStr = "NewFemale";
							mStr = "NewMale";
						}
						if(currentRunningModle.name == fStr){
							GbHair.transform.parent=currentRunningModle.transform.FindChild("Bip001").FindChild("Bip001 Pelvis").FindChild("Bip001 Spine").
																FindChild("Bip001 Spine1").FindChild("Bip001 Spine2").FindChild("Bip001 Neck").FindChild("Bip001 Head").transform;
				
						} else if(currentRunningModle.name == mStr){
							GbHair.transform.parent=currentRunningModle.transform.FindChild("Bip001").FindChild("Bip001 Pelvis").FindChild("Bip001 Spine").
																FindChild("Bip001 Spine1").FindChild("Bip001 Neck").FindChild("Bip001 Head").transform;
						}
						// Only hair still named "newhairstyle" is scaled by the head ratios, e.g.
						// a width ratio of 1.2 turns a local x scale of 1 into 1.2; the old
						// "hairstyle" and its SkinnedCloth are destroyed and the new object takes
						// that name.
						if(GameObject.Find("newhairstyle") != null){
							Vector3 vold=GameObject.Find("newhairstyle").transform.localScale;
							vold=new Vector3(vold.x*fHeadWidth,vold.y*fHeadHeight,vold.z*fHeadDepth);
							if(GameObject.Find("hairstyle") != null){
								GameObject.Destroy(GameObject.Find("hairstyle").GetComponentInChildren<SkinnedCloth>());
								GameObject.Destroy(GameObject.Find("hairstyle"));
							}
							GameObject.Find("newhairstyle").transform.localScale = vold;
							GameObject.Find("newhairstyle").name = "hairstyle";
						}
					}
					// With no hair in this outfit, any existing hairstyle is removed.
					if(hairCount == 0){
						if(GameObject.Find("hairstyle") != null){
							GameObject.Destroy(GameObject.Find("hairstyle").GetComponentInChildren<SkinnedCloth>());
							GameObject.Destroy(GameObject.Find("hairstyle"));
						}
					}
					// Glasses are re-parented and rescaled only when downloaded anew; a reused
					// pair is taken from Instanceslist and left where it is.
					if(eyeglassesCount == 1){
						bool bolHairStyle = false;
						if(boleyeglasses){
							bolHairStyle = true;
							Gbeyeglasses.SetActive(true);
						}else{
							Gbeyeglasses=Instanceslist["neweyeglasses"];
						}
						if(bolHairStyle){
							string fStr = string.Empty;
							string mStr = string.Empty;
							if(isDestroy==false){
								fStr = "Female";
								mStr = "Male";
							}else{
								fStr = "NewFemale";
								mStr = "NewMale";
							}
							if(currentRunningModle.name == fStr){
								Gbeyeglasses.transform.parent=currentRunningModle.transform.FindChild("Bip001").FindChild("Bip001 Pelvis").FindChild("Bip001 Spine").
																	FindChild("Bip001 Spine1").FindChild("Bip001 Spine2").FindChild("Bip001 Neck").FindChild("Bip001 Head").transform;
					
							} else if(currentRunningModle.name == mStr){
								Gbeyeglasses.transform.parent=currentRunningModle.transform.FindChild("Bip001").FindChild("Bip001 Pelvis").FindChild("Bip001 Spine").
																	FindChild("Bip001 Spine1").FindChild("Bip001 Neck").FindChild("Bip001 Head").transform;
							}
							if(GameObject.Find("neweyeglasses") != null){
								Vector3 vold=GameObject.Find("neweyeglasses").transform.localScale;
								vold=new Vector3(vold.x*fHeadWidth,vold.y*fHeadHeight,vold.z*fHeadDepth);
								if(GameObject.Find("eyeglasses") != null){
									GameObject.Destroy(GameObject.Find("eyeglasses"));
								}
								GameObject.Find("neweyeglasses").transform.localScale = vold;
								GameObject.Find("neweyeglasses").name = "eyeglasses";
							}
						}
					}
					if(eyeglassesCount == 0){
						if(GameObject.Find("eyeglasses") != null){
							GameObject.Destroy(GameObject.Find("eyeglasses"));
						}
					}
					//以前的模型，先删除掉。
					if(isDestroy){
						if(GameObject.Find("Female") != null){
							GameObject.Destroy(GameObject.Find("Female"));
						}else if(GameObject.Find("Male") != null){
							GameObject.Destroy(GameObject.Find("Male"));
						}
					}
					// Renaming the new skeleton to "Female"/"Male" and recording CreateGOName lets
					// later requests reuse this body instead of loading a skeleton.
					if(currentRunningModle.name == "NewFemale"){
						GameObject.Find("NewFemale").name = "Female";
						CreateGOName = "Female";
					}else if(currentRunningModle.name == "NewMale"){
						GameObject.Find("NewMale").name = "Male";
						CreateGOName = "Male";
					}
					
					// Nulling the lists makes the guard above false until ChangeClothpath starts
					// another change, so the build runs once per change.
					combineInstances = null;
					materials = null;
					Bodybones = null;
					bodyList = null;

					hairCount = 0;
					eyeglassesCount = 0;
					
					// HeadChanged has to run after CombineMeshes, because it copies the combined
					// mesh into the morph system.
					HeadChanged();
					// A far-view request snaps the camera to Camstart and uses breath, a new body
					// uses breath, and the same body plays the dressing sequence through
					// ClothsAnimator.
					if(isbolFar){
						Cam = GameObject.Find("Main Camera");
						Camstart = GameObject.Find("Camstart");
						Cam.transform.position = Camstart.transform.position;
						SceneFinnish = true;
						bolMiddleandSide = false;
						TopeAnimator();
						isbolFar = false;
					}else if(isDestroy){
						TopeAnimator();
					}else{
						ClothsAnimator();
					}
					annimaitonNames = string.Empty;
					ChangeClothFinnish();
				}
			}
		}

		// While a body has its animation flag set, morph parameters are zeroed each frame; when
		// annimaitonNames is set, the fractional part of the state's normalized time becomes that
		// attribute's progress, e.g. 2.35 becomes 0.35.
		if(GameObject.Find("Female") != null){
			if(isHaveFemaleAnniamtion == true){
				this.currentModle = GameObject.Find("Female");
				MorphTargets morph=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));
				morph.SetMorphParamsZero();
				if(this.currentModle != null){
					if(annimaitonNames != string.Empty){
						animatorName = currentModle.GetComponent<Animator>();
						StateInfo = animatorName.GetCurrentAnimatorStateInfo(0);
						if(string.IsNullOrEmpty(annimaitonNames) == false && annimaitonNames != null)
						{
							annimaitonTime = StateInfo.normalizedTime;
							annimaitonTime -= (float)Math.Floor(annimaitonTime);
							morphObj.SetAttributeProgress(annimaitonNames, annimaitonTime);
							this.bNeedRefresh = true;
						}
					}
				}
			}
		}
		else if(GameObject.Find("Male") != null){
			// Same as the female branch, for the male body.
			if(isHaveMaleAnniamtion == true){
				MorphTargets morph=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));
				morph.SetMorphParamsZero();
				this.currentModle = GameObject.Find("Male");
				if(this.currentModle != null){
					if(annimaitonNames != string.Empty){
						animatorName = currentModle.GetComponent<Animator>();
						StateInfo = animatorName.GetCurrentAnimatorStateInfo(0);
						if(string.IsNullOrEmpty(annimaitonNames) == false && annimaitonNames != null)
						{
							annimaitonTime = StateInfo.normalizedTime;
							annimaitonTime -= (float)Math.Floor(annimaitonTime);
							morphObj.SetAttributeProgress(annimaitonNames, annimaitonTime);
							this.bNeedRefresh = true;
						}
					}
				}
			}
		}

		// Each state handler clears its trigger bool once the state is entered and not
		// transitioning; the end of the walk sends EnterSceneFinnish once when SceneFinnish is
		// armed, and the end of down sets bolanimdown to start the idle clothing cycle.
		if(this.currentModle != null){
			animatorName = currentModle.GetComponent<Animator>();
			if(animatorName != null){
				StateInfo = animatorName.GetCurrentAnimatorStateInfo(0);
				if(currentModle.name == "Female"){
					if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.girl_walk")&&!animatorName.IsInTransition(0)){
						animatorName.SetBool("girl_walk",false);
						if(StateInfo.normalizedTime>1&&SceneFinnish){
							sendToAndroid.EnterSceneFinnish();
							SceneFinnish = false;
						}
					}
					if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.girl_down")&&!animatorName.IsInTransition(0)){
						animatorName.SetBool("girl_down",false);
						if(StateInfo.normalizedTime>1){
							bolanimdown = true;
						}
					}
				} else {
					// Every name other than "Female" is handled with the male states.
					if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.man_walk")&&!animatorName.IsInTransition(0)){
						animatorName.SetBool("man_walk",false);
						if(StateInfo.normalizedTime>1&&SceneFinnish){
							sendToAndroid.EnterSceneFinnish();
							SceneFinnish = false;
						}
					}
					if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.man_down")&&!animatorName.IsInTransition(0)){
						animatorName.SetBool("man_down",false);
						if(StateInfo.normalizedTime>1){
							bolanimdown = true;
						}
					}
				}
				// Only for a reused body: after the breath state, the clip named in ClothsName
				// starts and drives the morphs, or the idle cycle starts if no name was mapped;
				// when a coat, pants, shoes or hair clip ends, the driver is cleared and the idle
				// cycle starts.
				if(isDestroy == false){
					if(currentModle.name == "Female"){
						if(bolDress == true){
							if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Girl_Anim_Dress_Breath")&&!animatorName.IsInTransition(0)){
								animatorName.SetBool("Girl_Anim_Dress_Breath",false);
								if(ClothsName == string.Empty){
									bolanimdown = true;
								}else{
									annimaitonNames = ClothsName;
									animatorName.SetBool(ClothsName,true);
								}
								bolDress = false;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Girl_Anim_Dress_Coat")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Coat",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Girl_Anim_Dress_Pants")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Pants",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Girl_Anim_Dress_Shoes")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Shoes",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Girl_Anim_Dress_Hair")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Hair",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
					}else {
						if(bolDress == true){
							if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Breath")&&!animatorName.IsInTransition(0)){
								animatorName.SetBool("Man_Anim_Dress_Breath",false);
								if(ClothsName == string.Empty){
									bolanimdown = true;
								}else{
									annimaitonNames = ClothsName;
									animatorName.SetBool(ClothsName,true);
								}
								bolDress = false;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Coat")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Coat",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Pants")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Pants",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Shoes")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Shoes",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Hair")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Hair",false);
							if(StateInfo.normalizedTime>1){
								annimaitonNames=string.Empty;
								bolanimdown = true;
							}
						}
					}
				}
			}
		}
		// The walk, down and CameraMove commands set these camera flags, and each mover clears its
		// own flag on arrival.
		if(iscam){
			CameraWalk();
		}
		if(bolMoveMiddle){
			CameraMoveForMiddle();
		}
		if(bolMoveSide){
			CameraMoveForSide();
		}
		// Copies the offsets back from MorphTargets' statics when the local skin and right-eye
		// offsets are zero and the statics hold non-zero eye offsets.
		if(nSkinIdx == 0){
			if(nEyeRIdx == 0){
				if((MorphTargets.nEyeLIdx != 0)&&(MorphTargets.nEyeRIdx != 0)){
					this.nSkinIdx = MorphTargets.nSkinIdx;
					this.nEyeLIdx = MorphTargets.nEyeLIdx;
					this.nEyeRIdx = MorphTargets.nEyeRIdx;
					this.nTeethUpperIdx = MorphTargets.nTeethUpperIdx;
					this.nTeethLowerIdx = MorphTargets.nTeethLowerIdx;
					this.nSockIdx = MorphTargets.nSockIdx;
					this.nTongueIdx = MorphTargets.nTongueIdx;
				}
			}
		}

		// Idle clothing cycle: each frame while bolanimdown is set, the clothing controller is
		// ensured and animationCount grows. At 300, 600 and 900 frames the coat, pants and shoes
		// clips start, each returning to breath when done. At 900 the counter restarts, so the
		// cycle repeats every 900 frames.
		if(this.currentModle != null){
			if(bolanimdown == true){
				if(this.currentModle.name == "Female"){
					addAnnimatorForFemale( "ClothsForFemale");
				}else{
					addAnnimatorForMale( "ClothsForMale");
				}
				animatorName = currentModle.GetComponent<Animator>();
				if(animatorName != null){
					StateInfo = animatorName.GetCurrentAnimatorStateInfo(0);
					animationCount++;
					if(currentModle.name == "Female"){
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Girl_Anim_Dress_Breath")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Breath",false);
						}
					}else{
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Breath")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Breath",false);
						}
					}
					if(currentModle.name == "Female"){
						if(animationCount == 300){
							// A blink is queued together with each clip.
							timeInterval = 20;
							animatorName.SetBool("Girl_Anim_Dress_Coat",true);
						}
						if(StateInfo.nameHash == Animator.StringToHash("Base Layer.Girl_Anim_Dress_Coat")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Coat",false);
							if(StateInfo.normalizedTime >= 1.0f){
								animatorName.SetBool("Girl_Anim_Dress_Breath",true);
							}
						}
						if(animationCount == 600){
							timeInterval = 20;
							animatorName.SetBool("Girl_Anim_Dress_Pants",true);
						}
						if(StateInfo.nameHash == Animator.StringToHash("Base Layer.Girl_Anim_Dress_Pants")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Pants",false);
							if(StateInfo.normalizedTime >= 1.0f){
								animatorName.SetBool("Girl_Anim_Dress_Breath",true);
							}
						}
						if(animationCount == 900){
							timeInterval = 20;
							animatorName.SetBool("Girl_Anim_Dress_Shoes",true);
							animationCount = 0;
						}
						if(StateInfo.nameHash == Animator.StringToHash("Base Layer.Girl_Anim_Dress_Shoes")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Girl_Anim_Dress_Shoes",false);
							if(StateInfo.normalizedTime >= 1.0f){
								animatorName.SetBool("Girl_Anim_Dress_Breath",true);
							}
						}
					}else{
						if(animationCount == 300){
							timeInterval = 20;
							animatorName.SetBool("Man_Anim_Dress_Coat",true);
						}
						if(StateInfo.nameHash == Animator.StringToHash("Base Layer.Man_Anim_Dress_Coat")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Coat",false);
							if(StateInfo.normalizedTime >= 1.0f){
								animatorName.SetBool("Man_Anim_Dress_Breath",true);
							}
						}
						if(animationCount == 600){
							timeInterval = 20;
							animatorName.SetBool("Man_Anim_Dress_Pants",true);
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Pants")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Pants",false);
							if(StateInfo.normalizedTime >= 1.0f){
								animatorName.SetBool("Man_Anim_Dress_Breath",true);
							}
						}
						if(animationCount == 900){
							timeInterval = 20;
							animatorName.SetBool("Man_Anim_Dress_Shoes",true);
							animationCount = 0;
						}
						if(StateInfo.nameHash ==  Animator.StringToHash("Base Layer.Man_Anim_Dress_Shoes")&&!animatorName.IsInTransition(0)){
							animatorName.SetBool("Man_Anim_Dress_Shoes",false);
							if(StateInfo.normalizedTime >= 1.0f){
								animatorName.SetBool("Man_Anim_Dress_Breath",true);
							}
						}
					}
				}
			}
		}
		// Touch rotation is enabled once the camera reaches the near spot. A one-finger drag that
		// hits either side box or "touchCollider" widens both boxes from x size 3.06 to 11 and
		// turns the body about y by -MouseX*120*deltaTime degrees, e.g. 0.5 at 0.02 s gives -1.2.
		// Lifting the finger shrinks the boxes back.
		if(bolMiddleandSide){
				if(Input.touchCount==1){
					if(Input.GetTouch(0).phase == TouchPhase.Moved){
							RaycastHit hit ;
							GameObject camera=GameObject.Find("Main Camera");
							BoxCollider b1=GameObject.Find("Boxrouth_r").GetComponent<BoxCollider>();
							BoxCollider b2=GameObject.Find("Boxrouth_l").GetComponent<BoxCollider>();
						
							Ray ray = camera.camera.ScreenPointToRay(Input.mousePosition);
							if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
								if(hit.transform.name == "Boxrouth_r"||hit.transform.name == "Boxrouth_l"||hit.transform.name == "touchCollider"){
									b1.size = new Vector3(11,12.6f ,1.19f);
									b2.size = new Vector3(11,12.6f ,1.19f);
				
									float rotSpeed = 0;
									rotSpeed -= Input.GetAxis("Mouse X") * 120 * Time.deltaTime;
									if(this.currentModle != null){
										this.currentModle.transform.Rotate(new Vector3(0,rotSpeed,0));
									}
								}
							}
					}

					if(Input.GetTouch(0).phase == TouchPhase.Ended){
							BoxCollider b1=GameObject.Find("Boxrouth_r").GetComponent<BoxCollider>();
							BoxCollider b2=GameObject.Find("Boxrouth_l").GetComponent<BoxCollider>();
							b1.size = new Vector3(3.06f,12.6f ,1.19f);
							b2.size = new Vector3(3.06f,12.6f ,1.19f);
					}
				}
		}

		// A standby request returns the running body to breath and stops the idle cycle.
		if(isStandby){
			bolanimdown = false;
			if(currentRunningModle.name == "Female"){
				addAnnimatorForFemale("BreathForFemale");
			}else{
				addAnnimatorForMale("BreathForMale");
			}
			isStandby = false;
		}
		// morphDict maps attribute names to index strings, which int.Parse turns into positions in
		// morphObj.attributeProgress.
		MorphTargets morphTargets=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));

		if(this.currentModle != null){
			// Example: timeInterval 18 reads index 0 and gives 0.1 for both eyes; timeInterval 6
			// reads index 12 and gives 1.0.
			if(timeInterval < 19){	//眨眼
				this.morphObj.attributeProgress[int.Parse(morphTargets.morphDict["skin_eyeL_closed"])] = this.fMorphValEyeLClosed[18-timeInterval]*0.9f+0.1f;
				this.morphObj.attributeProgress[int.Parse(morphTargets.morphDict["skin_eyeR_closed"])] = this.fMorphValEyeRClosed[18-timeInterval]*0.9f+0.1f;
				this.bNeedRefresh = true;
			}
			// SetMorph applies all pending changes from blinking, speech or animation time once
			// per frame.
			if(this.bNeedRefresh){
				morphObj.SetMorph();
				this.bNeedRefresh = false;
			}
			 
			timeInterval--;
			if(timeInterval == -1)
				timeInterval = 150;
		}
	}
	
	/// <summary>
	/// Publishes the offsets to MorphTargets' statics and points the morph system at the combined
	/// mesh: sourceMesh receives copies of its current vertices and normals, while _workingMesh is
	/// the renderer's shared mesh itself, so morphs written there show on the body.
	/// </summary>
	public void HeadChanged()
	{
		MorphTargets.nSkinIdx = nSkinIdx;
		MorphTargets.nEyeLIdx = nEyeLIdx;
		MorphTargets.nEyeRIdx = nEyeRIdx;
		MorphTargets.nTeethUpperIdx = nTeethUpperIdx;
		MorphTargets.nTeethLowerIdx = nTeethLowerIdx;
		MorphTargets.nSockIdx = nSockIdx;
		MorphTargets.nTongueIdx = nTongueIdx;
		

		MorphTargets morph=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));
		SkinnedMeshRenderer smr=(SkinnedMeshRenderer)currentRunningModle.GetComponent(typeof(SkinnedMeshRenderer));

		morph.sourceMesh=new Mesh();
		morph.sourceMesh.vertices=smr.sharedMesh.vertices;
		morph.sourceMesh.normals=smr.sharedMesh.normals;
		
		morph._workingMesh = smr.sharedMesh;
	}

	/// <summary>
	/// Puts the running body on the breath controller, sets the breath bool and its animation flag;
	/// in the "class_cloth" level it also sets bolanimdown, so Update starts the idle clothing
	/// cycle.
	/// </summary>
	public void TopeAnimator(){
		if(currentRunningModle != null){
			bolanimdown = false;
			if(currentRunningModle.name == "Female"){
				addAnnimatorForFemale("BreathForFemale");
				Animator animatorFemale = currentRunningModle.GetComponent<Animator>();
				animatorFemale.SetBool("girl_Breath",true);
				isHaveFemaleAnniamtion = true;
				isHaveMaleAnniamtion = false;
			}else{
				addAnnimatorForMale("BreathForMale");
				Animator animatorMale = currentRunningModle.GetComponent<Animator>();
				animatorMale.SetBool("man_Breath",true);
				isHaveFemaleAnniamtion = false;
				isHaveMaleAnniamtion = true;
			}
			string LoadedLevelName = Application.loadedLevelName;
			if(LoadedLevelName == "class_cloth"){
				bolanimdown = true;
			}
		}
	}

	/// <summary>
	/// Starts the dressing sequence on a reused body: optional random music, the clothing
	/// controller, the breath bool, and bolDress, so that Update moves on to the clip in
	/// ClothsName.
	/// </summary>
	public void ClothsAnimator(){
		if(currentRunningModle != null){
			bolanimdown = false;
			if(isClothsMusic == true){
				// Next(1,9) yields 1 to 8; "Male_8" becomes "Male_7", so the male body uses tracks
				// 1 to 7 with 7 picked twice as often, while the female body uses 1 to 8.
				System.Random r = new System.Random();//随机播放音乐
				int randomNumber = r.Next(1,9);
				clothsMusic = currentRunningModle.name+"_"+randomNumber;
				if(clothsMusic == "Male_8"){
					clothsMusic = "Male_7";
				}
				PlayMusic(clothsMusic);
			}
			if(currentRunningModle.name == "Female"){
				addAnnimatorForFemale("ClothsForFemale");
			}else{
				addAnnimatorForMale("ClothsForMale");
			}
			Animator animatorDrese = currentRunningModle.GetComponent<Animator>();
			if(currentRunningModle.name == "Female"){
				animatorDrese.SetBool("Girl_Anim_Dress_Breath",true);
			}else{
				animatorDrese.SetBool("Man_Anim_Dress_Breath",true);
			}
			if(currentRunningModle.name == "Female"){
				isHaveFemaleAnniamtion = true;
				isHaveMaleAnniamtion = false;
			}else {
				isHaveFemaleAnniamtion = false;
				isHaveMaleAnniamtion = true;
			}
			isClothsMusic = false;
			bolDress = true;

		}
	}
	
	/// <summary>
	/// Tells the host the clothing change is finished; Update calls it right after a build.
	/// </summary>
	public void ChangeClothFinnish(){
		sendToAndroid.ChangeClothFinnish();
	}

	/// <summary>
	/// Starts one generatechild per "bundlePath;partName" entry, all parented under parentclass.
	/// Each coroutine calls GetPathLIst before its first yield, while oldpathNameList still holds
	/// the previous load's names; it becomes this load's list only after the loop.
	/// </summary>
	private void generateBodyList(List<string> bodyList, string headModelPath, string parentclass){
		pathNameList=new List<string>();
		foreach(string str in bodyList){
			if(str != null){
				string[] paths = str.Split(';');
				string path = paths[0].ToString();
				string bodyName = paths[1].ToString();
				string headModelPath2 = headModelPath;
				
				string s=Path.GetFileName(path);
				pathNameList.Add(s);
				StartCoroutine(generatechild(path, bodyName, headModelPath2, parentclass));
			}
		}
		oldpathNameList=new List<string>();
		oldpathNameList=pathNameList;
	}
	/// <summary>
	/// A reused body reloads only parts whose bundle file name was not in the previous load, e.g.
	/// "b.bundle" against a list holding "a.bundle" returns true; after a new skeleton, every part
	/// is reloaded.
	/// </summary>
	private bool GetPathLIst(string str,string bodyName){
		if(isDestroy==false){
			string s=Path.GetFileName(str);
			if(oldpathNameList.Contains(s)){
				return false;
			}else{
				return true;
			}
		}else{
			return true;
		}
	}
	/// <summary>
	/// Coroutine that loads the body skeleton (only when the requested body differs from the one
	/// already built) and then starts loading every clothing part. headModlePath receives the head
	/// model folder and BonePath the bone bundle path.
	/// </summary>
	private IEnumerator generateBones(List<string> bodyList, string headModlePath, string gbName, string BonePath) {
        // Example: with "Female" built, a "Female" request reuses it, and a "Male" request loads a
        // new skeleton named "NewMale" that exists beside the old body until Update destroys the
        // old one.
        if ((CreateGOName == string.Empty)||(CreateGOName != gbName))
        {
            if (gbName == "Female")
            {
                gbName = "NewFemale";
            }
            else
            {
                gbName = "NewMale";
            }
            WWW bundle = new WWW(BonePath);
            yield return bundle;
            // On a download error the coroutine stops here, so generateBodyList never runs and
            // Update's part count never matches bodyList; the swap stays pending.
            if (bundle.error != null)
            {
                bundle.Dispose();
                yield break;
            }
            // The bundle holds a TextAsset named after the file name up to its first dot, e.g.
            // "skel.x.y" gives "skel"; its bytes go through Decryption and are loaded as a second
            // bundle whose main asset is instantiated.
            string[] str = Path.GetFileName(BonePath).Split('.');
            string filename = str[0].ToString();
            TextAsset txt = bundle.assetBundle.Load(filename, typeof(TextAsset)) as TextAsset;
            bundle.assetBundle.Unload(false);
            bundle.Dispose();

            byte[] data = txt.bytes;
            byte[] decryptedData = Decryption(data);

            AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(decryptedData);
            yield return acr;
            ReceiveMessages.currentRunningModle = (GameObject)Instantiate(acr.assetBundle.mainAsset);
            ReceiveMessages.currentRunningModle.name = gbName;
            acr.assetBundle.Unload(false);
            // Clearing Instanceslist and oldanimatorName makes every part, and the first animator
            // request, load anew for this skeleton.
            isDestroy = true;
            Instanceslist = new Dictionary<string, GameObject>();
            oldanimatorName = string.Empty;
        }
        else
        {
            // For the same body, ClothsName is mapped case-insensitively to this body's dressing
            // clip, e.g. "Trousers" gives "Girl_Anim_Dress_Pants" for Female and "suit" uses the
            // coat clip; an unknown name becomes empty so no clip plays, and a match also enables
            // music.
            isDestroy = false;
            if (CreateGOName == "Female")
            {
                if (ClothsName.ToLower() == "coat".ToLower())
                {
                    ClothsName = "Girl_Anim_Dress_Coat";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "trousers".ToLower())
                {
                    ClothsName = "Girl_Anim_Dress_Pants";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "shoe".ToLower())
                {
                    ClothsName = "Girl_Anim_Dress_Shoes";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "suit".ToLower())
                {
                    ClothsName = "Girl_Anim_Dress_Coat";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "hairstyle".ToLower() || ClothsName.ToLower() == "eyeglasses".ToLower())
                {
                    ClothsName = "Girl_Anim_Dress_Hair";
                    isClothsMusic = true;
                }
                else
                {
                    ClothsName = string.Empty;
                }
            }
            else
            {
                if (ClothsName.ToLower() == "coat".ToLower())
                {
                    ClothsName = "Man_Anim_Dress_Coat";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "trousers".ToLower())
                {
                    ClothsName = "Man_Anim_Dress_Pants";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "shoe".ToLower())
                {
                    ClothsName = "Man_Anim_Dress_Shoes";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "suit".ToLower())
                {
                    ClothsName = "Man_Anim_Dress_Coat";
                    isClothsMusic = true;
                }
                else if (ClothsName.ToLower() == "hairstyle".ToLower() || ClothsName.ToLower() == "eyeglasses".ToLower())
                {
                    ClothsName = "Man_Anim_Dress_Hair";
                    isClothsMusic = true;
                }
                else
                {
                    ClothsName = string.Empty;
                }
            }
        }
            
		// Parts are parented under gbName, which is "NewFemale"/"NewMale" after a new skeleton and
		// the current body's name otherwise.
		generateBodyList(bodyList, headModlePath, gbName);
	}
	/// <summary>
	/// Hair and glasses load under "newhairstyle"/"neweyeglasses", so the old ones keep their names
	/// until Update swaps them.
	/// </summary>
	private IEnumerator generatechild(string path, string gbName, string headModelPath, string parentclass){
		bool bol=GetPathLIst(path,gbName);
		if(gbName == "hairstyle"){
			gbName = "newhairstyle";
			bolhair = bol;
		}
		if(gbName == "eyeglasses"){
			gbName = "neweyeglasses";
			boleyeglasses = bol;
		}
		if(bol){
			// A part that will be downloaded anew first destroys the scene object with its name;
			// hair and glasses are exempt because Update replaces them.
			if(gbName != "newhairstyle" && gbName != null && gbName != "neweyeglasses"){
				GameObject gm = GameObject.Find(gbName);
				if(gm != null){
					GameObject.Destroy(gm);
				}
			}
			WWW bundle = new WWW (path);
			yield return bundle;
			// A part that fails to download leaves bodyList, so Update builds the body from the
			// others.
			if(bundle.error != null){
				bundle.Dispose();
				bodyList.Remove(bodyList.Find(s => s.Split(';')[0] == path));
				yield break;
			}
			
			// Uses the same nested bundle format as the skeleton in generateBones.
			string[] str = Path.GetFileName(path).Split('.');
			string filename = str[0].ToString();
			TextAsset txt = bundle.assetBundle.Load(filename, typeof(TextAsset)) as TextAsset;
			bundle.assetBundle.Unload (false);
			bundle.Dispose();
			
			byte[] data = txt.bytes;
			byte[] decryptedData = Decryption(data);
			
			AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(decryptedData);
			yield return acr;
			runTimeModle = (GameObject)Instantiate (acr.assetBundle.mainAsset);

			runTimeModle.name = gbName;
			// Parenting uses GameObject.Find(parentclass), so the body must exist under that name
			// when the download finishes.
			runTimeModle.transform.parent = GameObject.Find(parentclass).transform;
			acr.assetBundle.Unload(false);
			// New hair or glasses stay inactive until Update attaches them to the head.
			if(gbName == "newhairstyle"){
				GbHair = runTimeModle;
				GbHair.SetActive(false);
			}
			if(gbName == "neweyeglasses"){
				Gbeyeglasses = runTimeModle;
				Gbeyeglasses.SetActive(false);
			}

			// Remove before Add replaces an older entry with the same name; Remove on a missing
			// key does nothing.
			Instanceslist.Remove(gbName);
			Instanceslist.Add(gbName,runTimeModle);
		}else{
			// A reused part is taken from the entry an earlier load stored under the same name.
			runTimeModle = Instanceslist[gbName];
		}
		// Hair and glasses only raise their counters; every other part adds its submeshes,
		// materials and bones to the combined body.
		if(runTimeModle != null){
			if((gbName == "newhairstyle")||(gbName == "neweyeglasses")){
				if(gbName == "newhairstyle"){
					hairCount=1;
				}
				if(gbName == "neweyeglasses"){
					eyeglassesCount=1;
				}
			}else{
				SkinnedMeshRenderer smr=runTimeModle.GetComponent<SkinnedMeshRenderer>();
				if(smr == null){
					Debug.Log("runTimeModle null "+gbName);
				}

				// When a head folder is given, head parts take their vertices from it; the head
				// also gets its texture before its materials are copied below, so the new texture
				// reaches the combined body.
				if((!string.IsNullOrEmpty(headModelPath))&&(headModelPath != "null")){
					switch(gbName){
						case "head" :
							this.LoadVertexPositions (headModelPath + "BinskinObj2U3dOrder.txt", smr.sharedMesh, "skin");
							this.LoadTextures (headModelPath + "skinImg.jpg", smr);
							// Each head ratio divides the distance between two fixed vertices by a
							// fixed constant, e.g. an x distance of 90.04 over 75.03373 gives a
							// width of about 1.2; Update scales new hair and glasses by them.
							Vector3[] vCurVertices = smr.sharedMesh.vertices;
							fHeadWidth = System.Math.Abs(vCurVertices[1084].x - vCurVertices[1758].x)/75.03373f;
							fHeadHeight = System.Math.Abs(vCurVertices[1278].z - vCurVertices[545].z)/37.01626f;
							fHeadDepth = System.Math.Abs(vCurVertices[545].y - vCurVertices[1255].y)/81.61834f;
							break;
						case "eye_l" :
							this.LoadVertexPositions (headModelPath + "BineyeLObj2U3dOrder.txt", smr.sharedMesh, "eyeL");
							break;
						case "eye_r" :
							this.LoadVertexPositions (headModelPath + "BineyeRObj2U3dOrder.txt", smr.sharedMesh,"eyeR");
							break;
						case "mouth" :
							this.LoadVertexPositions (headModelPath + "BinsockObj2U3dOrder.txt", smr.sharedMesh, "sock");
							break;
						case "tongue" :
							this.LoadVertexPositions (headModelPath + "BintongueObj2U3dOrder.txt", smr.sharedMesh, "tongue");
							break;
						case "teeth_u" :
							this.LoadVertexPositions (headModelPath + "BinteethUpperObj2U3dOrder.txt", smr.sharedMesh, "teethUpper");
							break;
						case "teeth_d" :
							this.LoadVertexPositions (headModelPath + "BinteethLowerObj2U3dOrder.txt", smr.sharedMesh, "teethLower");
							break;
						default :
							break;
					}
				}

				materials.AddRange(smr.materials);
				// Each submesh becomes an instance that counts the whole mesh's vertexCount.
				// Example: if a body part with 2 submeshes and 3000 vertices arrives before the
				// head, nSkinIdx grows by 3000 per instance to 6000, then stops at the head.
				for(int sub=0;sub<smr.sharedMesh.subMeshCount;sub++){
					CombineInstance ci=new CombineInstance();
					ci.mesh = smr.sharedMesh;
					ci.subMeshIndex=sub;
					if (gbName != "head" && !bSkinFound) {
						nSkinIdx+=ci.mesh.vertexCount;
					}else{
						bSkinFound = true;
					}
					if (gbName != "eye_l" && !bEyeLFound) {
						nEyeLIdx+=ci.mesh.vertexCount;
					}else{
						bEyeLFound = true;
					}
					if (gbName != "eye_r" && !bEyeRFound) {
						nEyeRIdx+=ci.mesh.vertexCount;
					}else{
						bEyeRFound = true;
					}
					if (gbName != "teeth_u" && !bTeethUpperFound) {
						nTeethUpperIdx+=ci.mesh.vertexCount;
					}else{
						bTeethUpperFound = true;
					}
					if (gbName != "teeth_d" && !bTeethLowerFound) {
						nTeethLowerIdx+=ci.mesh.vertexCount;
					}else{
						bTeethLowerFound = true;
					}
					if (gbName != "mouth" && !bSockFound) {
						nSockIdx+=ci.mesh.vertexCount;
					}else{
						bSockFound = true;
					}
					if (gbName != "tongue" && !bTongueFound) {
						nTongueIdx+=ci.mesh.vertexCount;
					}else{
						bTongueFound = true;
					}
					combineInstances.Add(ci);
				}
				
				// Bones are matched by name on the running skeleton, and a bone name with no match
				// adds nothing.
				Transform[] transforms = currentRunningModle.GetComponentsInChildren<Transform>();
				for(int i=0;i<smr.bones.Length;i++){
					string boneName=smr.bones[i].name;
					foreach(Transform transform in transforms){
						if(transform.name != boneName) {
						} else {
							Bodybones.Add(transform);
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 旋转3D模型
	/// </summary>
	/// <param name="obj"></param>
	private void Rotation(GameObject obj)
	{
		Quaternion q;
		q = new Quaternion();
		q.x = 0;
		q.y = 0;
		q.z = 0;
		q.w = 1;
		// This is the quaternion's y component, not an angle; any non-zero value turns the body
		// back to face front.
		float Rotation_Y = obj.transform.rotation.y;
		if (Rotation_Y != 0) {
			obj.transform.rotation = q;
		}
	}
	
	/// <summary>
	/// 场景切换
	/// </summary>
	/// <param name="paraDic"></param>
	void ChangeScene(Dictionary<string,string> paraDic){
		// ChangeSceneName is stored for Update, which completes the change once that level is
		// loaded; SceneSwitchingS on "Main Camera" performs the switch.
		string SceneName = paraDic ["SceneName"];
		ChangeSceneName = SceneName;
		SceneSwitchingS sceneSwitch=(SceneSwitchingS)GameObject.Find("Main Camera").GetComponent(typeof(SceneSwitchingS));
		sceneSwitch.ChangeScene (SceneName);
	}

	/// <summary>
	/// 调用背景切换函数
	/// </summary>
	/// <param name="paraDic"></param>
	void changeBackgroundpath(Dictionary<string,string> paraDic){
		// A new Background is made per request; the scene key is read as "scceneName".
		ChangeBackGroup = new Background ();
		string path = paraDic ["path"];
		string scceneName = paraDic ["scceneName"];
		changeBackground (path, scceneName);
	}

	/// <summary>
	/// 改变背景
	/// </summary>
	/// <param name="imagePath">背景路径</param>
	/// <param name="Name">场景名称</param>
	void changeBackground(string imagePath,string Name){
		// The image is applied only if the named scene is the loaded one and the path is
		// non-empty.
		string LoadedLevelName = Application.loadedLevelName;
		if(LoadedLevelName == Name){
			if(imagePath != string.Empty){
				this.ChangeBackGroup.TexturesLoad(imagePath);
			}
		}
	}
	/// <summary>
	/// 加载模型文件
	/// </summary>
	/// <param name="filePath">文件路径</param>
	/// <param name="workingMesh">目标mesh对象</param>
	/// <param name="featureName">加载文件名称</param>
	public void LoadVertexPositions(string filePath,Mesh workingMesh,string featureName)
	{
		// A missing file is only printed, and the mesh is left as it is.
		FileInfo fi = new FileInfo(filePath);
		if(!fi.Exists)
		{  
			print("Error");
			return;
		}
		// Layout: a 16-bit vertex count, then count×3 floats, then, for eyeL, eyeR, teethUpper and
		// teethLower, one more float triple for the feature origin.
		FileStream fs=new FileStream(filePath,FileMode.Open,FileAccess.Read);
		BinaryReader br=new BinaryReader(fs);
		
		ushort vertexCount = (ushort)br.ReadInt16();//读两个字节创建short型数据，两个字节指示一共多少点
		
		Vector3[] tmphh = workingMesh.vertices;
		// The count is read as Int16 and cast, so counts up to 65535 stay positive. Each vertex is
		// three little-endian floats scaled by 0.4, e.g. a stored 10.0 becomes 4.0. The file must
		// not list more vertices than the mesh has, and vertices past the count keep their
		// positions.
		for (int i=0;i<vertexCount;i++)
		{
			Vector3 newCV;
			newCV.x=br.ReadSingle()*0.4f;
			newCV.y=br.ReadSingle()*0.4f; 
			newCV.z=br.ReadSingle()*0.4f;
			tmphh[i] = newCV;
		}
		
		// Skin, sock and tongue files are read only up to their vertices.
		if (featureName == "eyeL")
		{
			eyeLOri.x = br.ReadSingle()*0.4f;
			eyeLOri.y = br.ReadSingle()*0.4f; 
			eyeLOri.z = br.ReadSingle()*0.4f; 
		}
		if (featureName == "eyeR")
		{
			eyeROri.x = br.ReadSingle()*0.4f;
			eyeROri.y = br.ReadSingle()*0.4f; 
			eyeROri.z = br.ReadSingle()*0.4f; 
		}
		if (featureName == "teethUpper")
		{
			teethUpperOri.x = br.ReadSingle()*0.4f;
			teethUpperOri.y = br.ReadSingle()*0.4f; 
			teethUpperOri.z = br.ReadSingle()*0.4f; 
		}
		if (featureName == "teethLower")
		{
			teethLowerOri.x = br.ReadSingle()*0.4f;
			teethLowerOri.y = br.ReadSingle()*0.4f; 
			teethLowerOri.z = br.ReadSingle()*0.4f; 
		}
		// Vertices are edited in the copy returned by workingMesh.vertices and written back in one
		// assignment, which is how the mesh receives the change.
		workingMesh.vertices = tmphh;
		br.Close();
		fs.Close();
		fs.Dispose();
	}

	/// <summary>
	/// 生成morph文件
	/// </summary>
	/// <param name="path">存储路径</param>
	/// <param name="fileName">存储名称</param>
	/// <param name="outMesh">目标mesh对象</param>
	private void CreateMorphFile(string path,string fileName,Mesh outMesh){
		// Writes a text file: the vertex count, then seven lines per vertex (index, position x y
		// z, normal x y z), e.g. 2 vertices give 15 lines; an existing file is appended to, not
		// replaced.
		StreamWriter sw;
		FileInfo t = new FileInfo(path+fileName);
		if(!t.Exists)
		{  
			sw = t.CreateText(); 
		}else{
			sw = t.AppendText();
		}
		sw.WriteLine(outMesh.vertexCount);
		Vector3[] v=outMesh.vertices;
		Vector3[] n=outMesh.normals;
		for(ushort j=0;j<outMesh.vertexCount;j++)
		{
			sw.WriteLine((int)j);
			sw.WriteLine(v[(int)j].x);
			sw.WriteLine(v[(int)j].y);
			sw.WriteLine(v[(int)j].z);
			sw.WriteLine(n[(int)j].x);
			sw.WriteLine(n[(int)j].y);
			sw.WriteLine(n[(int)j].z);
		}
		sw.Close();sw.Dispose();
	}
	

	/// <summary>
	/// 图片文件读取
	/// </summary>
	/// <param name="imagePath"></param>
	/// <param name="smr">目标模型smr对象</param>
	public void LoadTextures(string imagePath,SkinnedMeshRenderer smr)
	{
		// The whole file is read into memory; Texture2D.LoadImage resizes the 1×1 texture to the
		// image, and only the first material receives it.
		FileStream fs =new FileStream(imagePath,FileMode.Open,FileAccess.Read);
		byte[] byteData = new byte[fs.Length];
		fs.Read(byteData,0,(int)fs.Length);
		
		Texture2D texture=new Texture2D(1,1);
		texture.LoadImage(byteData);
		smr.materials[0].mainTexture = texture;
		fs.Close();fs.Dispose();

	}
	
	void callSpeak(Dictionary<string,string> paraDic){
		// volume sets the talking attribute of skin, both teeth and tongue to the same value;
		// Update applies it at the next SetMorph while a model is current.
		MorphTargets morph=(MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));
		//speak morph attribute
		float value = float.Parse (paraDic ["volume"]);
		morphObj.attributeProgress[int.Parse(morph.morphDict["skin_mouth_talking"])]  = value;
		morphObj.attributeProgress[int.Parse(morph.morphDict["teethLower_mouth_talking"])] = value;
		morphObj.attributeProgress[int.Parse(morph.morphDict["teethUpper_mouth_talking"])] = value;
		morphObj.attributeProgress[int.Parse( morph.morphDict["tongue_mouth_talking"])] = value;
		this.bNeedRefresh = true;
	}

	/// <summary>
	/// 设置摄像机走进场景
	/// </summary>
	/// <returns>The walk.</returns>
	public void CameraWalk(){
		// Moves the main camera toward "Campositionstart" at 12 units per second, e.g. 0.2 units
		// in a 1/60 s frame; MoveTowards lands exactly on the target, which clears iscam and ends
		// the walk.
		GameObject Go=GameObject.Find(CreateGOName);//根据名字查找GameObject对象
		if(Go != null){
			float speed = 12 * 1 * Time.deltaTime;
			Campositionstart = GameObject.Find("Campositionstart");

			Cam = GameObject.Find("Main Camera");
			if(Campositionstart != null&&Cam != null){
				Cam.transform.position = Vector3.MoveTowards(Cam.transform.position,Campositionstart.transform.position,speed);
				if(Cam.transform.position == Campositionstart.transform.position){
					iscam = false;
				}
			}
		}
	}

	/// <summary>
	/// 摄像机从远景移到近景
	/// </summary>
	/// <returns>The move.</returns>
	public void CameraMoveForMiddle()
	{
		// Moves toward "Campositionend" at 20 units per second and enables touch rotation on
		// arrival; if a side move is also pending, it jumps straight there.
		Campositionend = GameObject.Find("Campositionend");
		Cam = GameObject.Find("Main Camera");
		if((!bolMoveSide)){
			float speed = 20 * 1 * Time.deltaTime;
			if(Campositionend != null&&Cam != null){
				Cam.transform.position = Vector3.MoveTowards(Cam.transform.position,Campositionend.transform.position,speed);
				if(Cam.transform.position == Campositionend.transform.position){
					bolMoveMiddle = false;
					bolMiddleandSide = true;
				}
			}
		}else{
			Cam.transform.position = Campositionend.transform.position;
		}
	}

	/// <summary>
	/// 摄像机从近景移动到远景
	/// </summary>
	/// <returns>The move for side.</returns>
	public void CameraMoveForSide()
	{
		// Turns the body to face front, moves back to "Campositionstart" at 20 units per second
		// and disables touch rotation on arrival; with a middle move pending, it jumps instead.
		Campositionstart = GameObject.Find("Campositionstart");
		Cam = GameObject.Find("Main Camera");
		if((!bolMoveMiddle)){
			float speed = 20 * 1 * Time.deltaTime;
			if(Campositionstart != null&&Cam != null){
				GameObject Go=GameObject.Find(CreateGOName);
				Rotation(Go);
				Cam.transform.position = Vector3.MoveTowards(Cam.transform.position,Campositionstart.transform.position,speed);
				if(Cam.transform.position == Campositionstart.transform.position){
					bolMoveSide = false;
					bolMiddleandSide = false;
				}
			}
		}else{
			Cam.transform.position = Campositionstart.transform.position;
		}
	}

	/// <summary>
	/// 播放走路动作
	/// </summary>
	/// <returns>The anim</returns>
	public void playanimationwalk()
	{
		// Starts the walk clip on the body named CreateGOName and sets iscam, so Update walks the
		// camera in alongside.
		GameObject currentGO=GameObject.Find(CreateGOName);//根据名字查找GameObject对象
		if(currentGO != null){
			bolanimdown = false;
			iscam = true;
			if(currentGO.name == "Female"){
				addAnnimatorForFemale("WalkForFemale");
				animatorName = currentGO.GetComponent<Animator>();
				animatorName.SetBool("girl_walk",true);
			}else{
				addAnnimatorForMale("WalkForMale");
				animatorName = currentGO.GetComponent<Animator>();
				animatorName.SetBool("man_walk",true);
			}
		}
	}

	/// <summary>
	/// 播放放下报纸伸出手的动作
	/// </summary>
	/// <returns>The anim.</returns>
	public void playanimationdown()
	{
		// Also uses the walk controller, setting the down bool; Update sets bolanimdown when that
		// state finishes.
		GameObject currentGO=GameObject.Find(CreateGOName);//根据名字查找GameObject对象
		if(currentGO != null){
			if(currentGO.name == "Female"){
				addAnnimatorForFemale("WalkForFemale");
				animatorName = currentGO.GetComponent<Animator>();
				animatorName.SetBool("girl_down",true);
			}else{
				addAnnimatorForMale("WalkForMale");
				animatorName = currentGO.GetComponent<Animator>();
				animatorName.SetBool("man_down",true);
			}
		}
	}

	/// <summary>
	/// 进入touch场景
	/// </summary>
	public void EnterSceneEvent()
	{
		// Needs Cam and Camstart, which Update assigns in a far-view build.
		if(Camstart != null&&Cam != null){
			playanimationwalk();
		}
	}

	/// <summary>
	/// 放下报纸
	/// </summary>
	public void DownPlayEvent()
	{
			// Starts the down clip and the camera's move to the near position together.
			playanimationdown();
			bolMoveMiddle = true;
			bolMoveSide = false;
	}

	/// <summary>
	/// 摄像机移动
	/// </summary>
	/// <param name="paraDic">Para dic.</param>
	public void CameraMoveEvent(Dictionary<string,string> paraDic){
		// Values other than "MoveMiddle" and "MoveSide" change nothing.
		string MoveType = paraDic ["MoveType"];
		if(MoveType == "MoveMiddle"){
			bolMoveMiddle = true;
			bolMoveSide = false;
		}else if(MoveType == "MoveSide"){
			bolMoveSide = true;
			bolMoveMiddle = false;
		}
	}

	/// <summary>
	/// 添加Female公共动作
	/// </summary>
	/// <param name="animatorName">Animator name.</param>
	public static void addAnnimatorForFemale(string animatorName){
		// Skips repeat requests; otherwise clones the Resources prefab "Animator/<name>", copies
		// its avatar and controller onto the body's Animator (adding one if missing), then
		// destroys the clone, since oldanimatorName now holds its name.
		if(oldanimatorName != animatorName){
			GameObject currentGO=GameObject.Find("Female");//根据名字查找GameObject对象
			if(currentGO != null){
				Animator animator;
				if(currentGO.GetComponent<Animator>() == null){
					animator = currentGO.AddComponent<Animator>();
				}else{
					animator=currentGO.GetComponent<Animator>();
				}

				if(animatorName != string.Empty){
					CreatePrefab(animatorName,string.Empty);
					GameObject create = GameObject.Find(animatorName);
					Animator cre = (Animator)create.GetComponent(typeof(Animator));
					animator.avatar = cre.avatar;
					animator.runtimeAnimatorController = cre.runtimeAnimatorController;
					oldanimatorName = animatorName;
				}
				if(oldanimatorName != string.Empty){
					GameObject.Destroy(GameObject.Find(oldanimatorName));
				}
			}
		}
	}

	/// <summary>
	/// 添加Male公共动作
	/// </summary>
	/// <param name="animatorName">Animator name.</param>
	public static void addAnnimatorForMale(string animatorName){
		// Same steps as the female helper, on the object named "Male".
		if(oldanimatorName != animatorName){
		GameObject currentGO=GameObject.Find("Male");//根据名字查找GameObject对象
			if(currentGO != null){
				Animator animator;
				if(currentGO.GetComponent<Animator>() == null){
					animator = currentGO.AddComponent<Animator>();
				}else{
					animator=currentGO.GetComponent<Animator>();
				}
				if(animatorName != string.Empty){
					CreatePrefab(animatorName,string.Empty);
					GameObject create = GameObject.Find(animatorName);
					Animator cre = (Animator)create.GetComponent(typeof(Animator));
					animator.avatar = cre.avatar;
					animator.runtimeAnimatorController = cre.runtimeAnimatorController;
					oldanimatorName = animatorName;
				}
				if(oldanimatorName != string.Empty){
					GameObject.Destroy(GameObject.Find(oldanimatorName));
				}
			}
		}
	}

	/// <summary>
	/// 添加动画文件
	/// </summary>
	public static void CreatePrefab(string prefab,string prefabType){
		// "poselight" and "light" remove scene lights first and then clear prefabType, so those
		// prefabs are never parented; "Male" or "Female" parents the clone under that object.
		if(prefabType == "poselight"){
			GameObject.Destroy(GameObject.Find("Light_pose_1_3"));
			GameObject.Destroy(GameObject.Find("Light_pose_2"));
			GameObject.Destroy(GameObject.Find("Light_pose_4"));
			prefabType = string.Empty;
		}
		if(prefabType == "light"){
			string LoadedLevelName = Application.loadedLevelName;
			if(LoadedLevelName == "class_pose"){
				GameObject.Destroy(GameObject.Find("Light_pose_1_3"));
			}else{
				GameObject.Destroy(GameObject.Find("Light"));
			}
			prefabType = string.Empty;
		}

		GameObject lg = (GameObject)Resources.Load ("Animator/"+prefab, typeof(GameObject));//加载Prefab
		GameObject lgo = Instantiate (lg) as GameObject;//克隆Prefab
		lgo.name = prefab;//名字改为预设名(后面用它加载animator component)
		if( prefabType == "Male" || prefabType == "Female" )
		{
			lgo.transform.parent=GameObject.Find(prefabType).transform;
			prefabType = string.Empty;
		}
	}

	/// <summary>
	///播放音乐
	/// </summary>
	/// <param name="audioName">Audio name.</param>
	public static void PlayMusic(string audioName){
		// Does nothing without an object named "Audio".
		if(GameObject.Find("Audio") != null){
			MusicPlayer ms=(MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
			ms.Play(audioName,string.Empty);
		}
	}

	/// <summary>
	/// 声音
	/// </summary>
	/// <param name="paraDic"></param>
	public void ChangeVolume(Dictionary<string,string> paraDic){
		// "1" turns sound on and anything else turns it off; the static flag is kept even when no
		// "Audio" object exists yet.
		string Volume = paraDic ["Volume"];
		if(Volume != "1"){
			bolVolumeChange = false;
		}else{
			bolVolumeChange = true;
		}
		if(GameObject.Find("Audio") != null){
			MusicPlayer ms=(MusicPlayer)GameObject.Find("Audio").GetComponent(typeof(MusicPlayer));
			ms.Volume(bolVolumeChange);
		}
	}

	/// <summary>
	/// Returns what ByteEncryption.DecryptTextFromMemory makes of the TextAsset bytes; both loaders
	/// pass the result straight to AssetBundle.CreateFromMemory, so it must be a bundle image.
	/// </summary>
	private byte[] Decryption(byte[] data){
		data = ByteEncryption.DecryptTextFromMemory(data);
		return data;
	}

	/// <summary>
	/// 灯光
	/// </summary>
	/// <param name="paraDic"></param>
	public void ChangeLight(Dictionary<string,string> paraDic){
		// "1" selects the low light prefab; the choice is stored statically, and Update applies it
		// again after a scene change.
		string Value = paraDic ["Value"];
		if(Value == "1"){
			bolLightType = true;
		}else{
			bolLightType = false;
		}
		lightchange(bolLightType);
	}
	/// <summary>
	/// Only true has an effect: the level's main light is replaced with "Light_Low", while false
	/// leaves the current light.
	/// </summary>
	public void lightchange(bool bol){
		if(bol){
			CreatePrefab("Light_Low","light");
		}
	}
}

/*
 * Receives command strings, parses them into a key/value dictionary and dispatches on the
 * functionName entry, either to GetMessages handlers or to a few inline actions. Only one
 * persistent instance is kept; later copies destroy themselves. The class also hosts coroutines
 * for audio, animation and screen-area capture. Every 150 frames it keeps the screen awake and
 * unloads unused assets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SolraTec
{
    /// <summary>
    /// 接收消息
    /// </summary>
    public class ReceiveMessages : MonoBehaviour
    {
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        /// <summary>
        /// These helpers are created with new; the coroutines they return are run by this component
        /// instead.
        /// </summary>
        GetMessages gm = new GetMessages();
        AnimatorBusinessLogicBehaviour animBll = new AnimatorBusinessLogicBehaviour();
        AudioBusinessLogicBehaviour audioBll = new AudioBusinessLogicBehaviour();
        ScreenShotsBusinessLogicBehaviour ssBll = new ScreenShotsBusinessLogicBehaviour();
        public static MorphTargets morphObjs;/// <summary>实例化类MorphTargets</summary>
        public static string standbyPath = string.Empty;/// <summary>待机动画本地路径</summary>
        public static string musicPath = String.Empty;/// <summary>背景动画本地路径 </summary>
        public static ReceiveMessages InstanceRM = null;

        void Awake()
        {
            if ( InstanceRM == null )
            {
                InstanceRM = this;
                DontDestroyOnLoad( transform.gameObject );
            }
            else
            {
                Destroy( transform.gameObject );
            }
            // Runs on both branches, even for a copy that is about to be destroyed.
            Application.targetFrameRate = 30;
        }

        void Start()
        {
            // MorphTargets is taken from the object named ReceiveMessages and passed to every
            // face, cloth and scene handler.
            morphObjs = (MorphTargets)GameObject.Find( "ReceiveMessages" ).GetComponent( typeof( MorphTargets ) );
        }
        /// <summary>
        /// 接收消息
        /// </summary>
        public void getmessages( string str )
        {
            // Every incoming string takes this path: it is logged, the frame rate is reset to 30,
            // and then it is parsed and dispatched.
            message( str );
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="parms">对象哈希表</param>
        public void SendMessages( string parms )
        {
            // A fresh dictionary is built for each message, so keys from an earlier command never
            // carry over into this one.
            paraDic = new Dictionary<string, string>();//清空内存
            // The format is "key=value;key=value". Pieces without '=' are skipped, the value is
            // everything after the first '=', and a duplicate key makes Add throw.
            string[] parmsList = parms.Split( ';' );
            foreach ( string parmsInfo in parmsList )
            {
                // Example: "functionName=ChangeScene;SceneName=class_face;" yields two entries,
                // and the empty piece after the last ';' is skipped. "a=b=c" stores key "a" with
                // value "b=c".
                string[] singleParm = parmsInfo.Split( new char[] { '=' }, 2 );
                if ( singleParm.Length < 2 )
                {
                    continue;
                }
                string strKey = singleParm[0];
                string strValue = singleParm[1];
                paraDic.Add( strKey, strValue );
            }
            // Every message shows an existing model again first; HideModel then hides it again.
            if ( CreateCloth.currentModle != null )
            {
                Loading.GoModel.SetActive( true );
            }
            // A message without functionName throws KeyNotFoundException here, and an unknown name
            // is ignored.
            string functionName = paraDic["functionName"];
            switch ( functionName )
            {
                case "HideCameraRender":
                    gm.HideCameraRenderEvent();
                    break;
                case "ScanTexture":
                    ReceiveAR.bolInvoke = true;
                    ReceiveAR.timeCountNumber = 0;
                    GuiArStyle.speed = 80f;
                    break;
                case "ToolArAnim":
                    gm.ToolAnimationEvent( paraDic );
                    break;
                case "ChangeFPS":
                    // One frame per second lasts only until the next message, because message()
                    // sets 30 again before dispatching.
                    Application.targetFrameRate = 1;
                    break;
                case "HideModel":
                    gm.HideModelEvent();
                    break;
                case "ChangeCloth":
                    gm.ChangeClothobject( paraDic, morphObjs );
                    break;
                case "ChangeScene":
                    gm.ChangeScene( paraDic, morphObjs );
                    break;
                case "ActionPlay":
                    gm.AnimationActionPlay( paraDic );
                    break;
                case "LightType":
                    gm.ChangeLight( paraDic );
                    break;
                case "ChangeVolume":
                    gm.ChangeVolume( paraDic );
                    break;
                case "MusicVolume":
                    gm.ChangeMusicVolume( paraDic );
                    break;
                case "ClothsMove":
                    gm.ClothsMoveEvent( paraDic );
                    break;
                case "RoationMove":
                    gm.RoationMoveEvent( paraDic );
                    break;
                case "CaptureScreenshot":
                    gm.CaptureScreenshot( paraDic );
                    break;
                case "CaputerScreen":
                    CaputerScreenEvent( paraDic );
                    break;
                case "changeBackground":
                    gm.ChangeBackGroundPath( paraDic );
                    break;
                case "AnimFace":
                    gm.FaceAnimEvent( paraDic, morphObjs );
                    break;
                case "CallFace":
                    gm.CallFace( paraDic, morphObjs );
                    break;
                case "ResetCallFace":
                    gm.ResetCallFace( morphObjs );
                    break;
                case "MusicPath":
                    musicPath = paraDic["musicPath"];
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 本地加载Audio动画
        /// </summary>
        public void AssetBundleLoadAudioEvent( AudioSource audioSourceName, string audioName, string gbPath, bool wrapTypr )
        {
            // The coroutine runs on this component, which survives scene loads.
            StartCoroutine( audioBll.GetAssetBundleLoadAudioObject( audioSourceName, audioName, gbPath, wrapTypr ) );
        }

        /// <summary>
        /// 本地加载color动画
        /// </summary>
        public void AssetBundleLoadAnimationEvent( string anim_Standby_Name, string path, GameObject[] respawns, string wrapTypr )
        {
            StartCoroutine( animBll.GetAssetBundleLoadAnimatorObject( anim_Standby_Name, path, wrapTypr, respawns ) );
        }

        /// <summary>
        /// 截取屏幕区域
        /// </summary>
        public void CaputerScreenEvent( Dictionary<string, string> paraDic )
        {
            string fileName = paraDic["fileName"];
            // rectValue holds "x,y,width,height"; for example, "0,0,200,100" captures a 200x100
            // region.
            string[] rectValue = paraDic["rectValue"].Split( ',' );
            StartCoroutine( ssBll.CaputerScreen( fileName, rectValue ) );
        }
        //消息对照
        private void message( string msg )
        {
            Application.targetFrameRate = 30;
            Debug.Log( "SendMessages = " + msg );
            SendMessages( msg );
        }

        private void Update()
        {
            // At the 30 fps target, 150 frames is about five seconds; both the sleep setting and
            // the asset unload are repeated at that interval.
            if ( Time.frameCount % 150 == 0 )
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Resources.UnloadUnusedAssets();
            }
        }
    }
}

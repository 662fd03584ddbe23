/*
 * Holds the handlers that ReceiveMessages dispatches to, one per command, each reading its
 * arguments from the parsed key/value dictionary. The handlers act on shared static state:
 * Loading.GoModel, CreateCloth's current model and clothes, ReceiveAR flags, and this class's own
 * static flags for standby, breathing, light mode and built-in animation. The helper behaviours
 * below are created with new and are only called for their methods here. Scene-related handlers
 * branch either on SceneSwitchingS.changeSceneName or on the loaded level name, which differ when
 * class_face runs inside the class_cloth level.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

namespace SolraTec
{
    /// <summary>
    /// 获取其他语言发过来的数据
    /// </summary>
    public class GetMessages : MonoBehaviour
    {
        AnimatorPlay AP = new AnimatorPlay();
        private LowLightSetBehaviour llBll = new LowLightSetBehaviour();
        private GetModelJson getModel = new GetModelJson();
        private ObjectRotation objRoation = new ObjectRotation();
        private MusicPlayer mPlay = new MusicPlayer();
        private ScreenShotsBusinessLogicBehaviour ssBll = new ScreenShotsBusinessLogicBehaviour();
        private BackGroundBehaviour bgBll = new BackGroundBehaviour();
        private MoveBehaviour moveBll = new MoveBehaviour();
        public static bool bNeedRefresh = false;/// <summary>优化需要是否停止动画判断时间</summary>
        /// <summary>
        /// bolStandby and bolBreath are cleared by ChangeClothobject and by
        /// SceneSwitchingS.ChangeScene.
        /// </summary>
        public static bool bolStandby = false;/// <summary>是否打开待机</summary>
        /// <summary>
        /// Written by ChangeLight and read again by SceneSwitchingS.ChangeSceneSet after each scene
        /// load.
        /// </summary>
        public static bool bolLightType = false;/// <summary>灯光模式</summary>
        public static bool bolVolumeChange = true;/// <summary>是否需要从新设置声音</summary>
        public static bool androidorios = false;/// <summary>判断手机平台 false是android</summary>
        /// <summary>
        /// Set false when face capture data or a new cloth is applied, and set true again by
        /// ResetCallFace.
        /// </summary>
        public static bool isHaveModelAnniamtion = false;/// <summary>是否播放自带动画</summary>
        public static bool bolBreath = false;/// <summary>设置更换材质OK之后 才可以执行待机呼吸，解决了就算判断关闭呼吸，还是会执行走了待机呼吸的问题</summary>
        /// <summary>
        /// Set by HideCameraRenderEvent so ChangeScene can reactivate the camera later, since
        /// GameObject.Find cannot locate it once it is inactive.
        /// </summary>
        public static GameObject RenderCamera;

        #region 改变模型外观 更换外观
        /// <summary>
        /// 隐藏渲染相机
        /// </summary>
        public void HideCameraRenderEvent()
        {
            // Uses the loaded level name, so class_face, which runs inside the class_cloth level,
            // also hides Main Camera.
            switch ( Application.loadedLevelName )
            {
                case "class_cloth":
                    RenderCamera = GameObject.Find( "Main Camera" );
                    if ( RenderCamera != null )
                    {
                        RenderCamera.SetActive( false );
                    }
                    break;
                case "class_ar":
                    RenderCamera = GameObject.Find( "ARCamera" );
                    if ( RenderCamera != null )
                    {
                        RenderCamera.SetActive( false );
                    }
                    ReceiveAR.bolInvoke = false;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 神器动画【Test:ToolAnimationEvent( "toolAnimName=jinzihuan;" )】
        /// </summary>
        /// <param name="paraDic">动画名称</param>
        public void ToolAnimationEvent( Dictionary<string, string> paraDic )
        {
            // A missing toolAnimName key throws KeyNotFoundException; with no current model the
            // call does nothing after reading it.
            string toolAnim = paraDic["toolAnimName"];
            if ( CreateCloth.currentModle != null )
            {
                // Stops the AR sound and resets the model's rotation before the tool animation
                // starts.
                MusicPlayer musicPlay = (MusicPlayer)GameObject.Find( "Audio" ).GetComponent( typeof( MusicPlayer ) );
                musicPlay.SoundAR.Stop();
                objRoation.Rotation( Loading.GoModel );
                AP.ToolEvent( toolAnim, false );
            }
        }
        /// <summary>
        /// 需要隐藏模型
        /// </summary>
        public void HideModelEvent()
        {
            if ( CreateCloth.currentModle != null )
            {
                Loading.GoModel.SetActive( false );
            }
        }
        #endregion 改变模型外观 更换外观

        #region 服装
        /// <summary>
        /// 服装动画（位移） "MoveType=0;"//0:原始位置，1:远近距离
        /// </summary>
        public void ClothsMoveEvent( Dictionary<string, string> paraDic )
        {
            string moveType = paraDic["MoveType"];
            // Only the string "1" selects the far/near move; any other value, including "0",
            // passes false.
            if ( moveType == "1" )
            {
                moveBll.FarAndNear( true );
            }
            else
            {
                moveBll.FarAndNear( false );
            }
        }
        /// <summary>
        /// 服装动画（旋转）"RoationType=0;"//0:原始位置，1:旋转
        /// </summary>
        public void RoationMoveEvent( Dictionary<string, string> paraDic )
        {
            string rnType = paraDic["RoationType"];
            // Same rule as ClothsMoveEvent: "1" starts repeated rotation and anything else passes
            // false.
            if ( rnType == "1" )
            {
                moveBll.RepeatRotation( true );
            }
            else
            {
                moveBll.RepeatRotation( false );
            }
        }
        #endregion 服装

        #region 截图
        /// <summary>
        /// 截取屏幕 整体
        /// </summary>
        public void CaptureScreenshot( Dictionary<string, string> paraDic )
        {
            bool bol = false;
            string fileName = paraDic["fileName"];
            // AR texture drawing is switched off for the capture and switched back on only if it
            // was on before.
            if ( ReceiveAR.bolDrawTexture )
            {
                ReceiveAR.bolDrawTexture = false;
                bol = true;
            }
            ssBll.CaptureScreenShot( fileName );
            if ( bol )
            {
                ReceiveAR.bolDrawTexture = true;
            }
        }
        #endregion 截图

        #region 面捕
        /// <summary>
        /// 调动面捕 Test:CallFace( "MemberType=1;rowlen=4;version=1.0.0.0;count=61;path=c:/a/a/"+AndroidOrIOS.androidFacePath+"" ); 
        /// </summary>
        public void CallFace( Dictionary<string, string> paraDic, MorphTargets morphObj )
        {
            if ( morphObj != null )
            {
                string pathObj = paraDic["path"];
                // Marks the model's own animation as off before the face data read from the file
                // at path is applied.
                isHaveModelAnniamtion = false;
                morphObj.FaceInfoChange( getModel.GetFaceJson( pathObj ) );
            }
            else
            {
                Debug.Log( "log.CallFace is null" );
            }
        }
        /// <summary>
        /// 重置面捕
        /// </summary>
        public void ResetCallFace( MorphTargets morphObj )
        {
            if ( morphObj != null )
            {
                // Restores the flag that CallFace cleared and resets the morph targets.
                isHaveModelAnniamtion = true;
                morphObj.ReSetMorph();
            }
        }
        #endregion 面捕

        #region 面捕动画
        /// <summary>
        /// 面捕动画
        /// </summary>
        public void FaceAnimEvent( Dictionary<string, string> paraDic, MorphTargets morphObj )
        {
            if ( morphObj != null )
            {
                string pathObj = paraDic["path"];
                // Unlike CallFace, this leaves isHaveModelAnniamtion unchanged.
                morphObj.FaceAnimInfo( getModel.GetFaceJson( pathObj ) );
            }
        }
        #endregion 面捕动画

        #region 更换服装 场景
        /// <summary>
        /// 动态设置生成Prefab服装【ChangeClothStatic.currentClothsprefab.name="Cloth_1";】
        /// </summary>
        /// <param name="paraDic=">paraDic["fileContent"]="0;0;1/0;1;1/0;2;1" 
        ///              paraDic["normalPrefab"]="c:/a/normal"
        ///              paraDic["combinePrefab"]="c:/a/combine"
        ///              paraDic["clothsName"]="Cloth_1"
        ///              paraDic["path"]="c:/a/cloths/paraDic[clothsName]/"+ClothsChose+""</param>
        public void ChangeClothobject( Dictionary<string, string> paraDic, MorphTargets morphObj )
        {
            if ( morphObj != null )
            {
                // Branches on changeSceneName, not the loaded level. Face mode, loaded inside
                // class_cloth, moves Main Camera to (0, 9, 22), and AR mode stops its scan state.
                switch ( SceneSwitchingS.changeSceneName )
                {
                    case "class_face":
                        GameObject.Find( "Main Camera" ).transform.position = new Vector3( 0, 9, 22 );
                        break;
                    case "class_ar":
                        ReceiveAR.bolInvoke = false;
                        ReceiveAR.bolDrawTexture = false;
                        ReceiveAR.timeCountNumber = 0;
                        break;
                    default:
                        break;
                }
                isHaveModelAnniamtion = false;
                // An existing model is shown and reset: standby and breathing stop, a T-pose is
                // applied, and rotation and morphs are reset. Both mesh dictionaries are replaced
                // with empty ones, so no mesh entries from the earlier cloth remain.
                if ( CreateCloth.currentModle != null )
                {
                    Loading.GoModel.SetActive( true );
                    bolStandby = false;//更换服装的时候，符合条件才播放呼吸动画
                    bolBreath = false;///设置更换材质OK之后 才可以执行待机呼吸，解决了就算判断关闭呼吸，还是会执行走了待机呼吸的问题
                    AP.AnimatorTposeEvent();
                    objRoation.Rotation( Loading.GoModel );
                    morphObj.ReSetMorph();
                    morphObj.sourceMeshDic = new Dictionary<string, Mesh>();
                    morphObj._workingMeshDic = new Dictionary<string, Mesh>();
                }
                // fileContent and clothsName are read before anything is parsed, so a missing key
                // throws before AnimatorPlay or GetJsonInfo is touched.
                string fileContent = paraDic["fileContent"];
                AnimatorPlay.clothsAnimatorName = paraDic["clothsName"];
                getModel.GetJsonInfo( fileContent );
            }
        }
        /// <summary>
        /// 场景切换
        /// </summary>
        /// <param name="paraDic">场景切换名称</param>
        public void ChangeScene( Dictionary<string, string> paraDic, MorphTargets morphObj )
        {
            string scenename = paraDic["SceneName"];
            // Reactivates a camera hidden by HideCameraRenderEvent; this happens even when
            // SceneName is empty.
            if ( RenderCamera != null )
            {
                RenderCamera.SetActive( true );
            }
            if ( CreateCloth.currentModle != null )
            {
                if ( morphObj != null )
                {
                    morphObj.ReSetMorph();
                }
                objRoation.Rotation( Loading.GoModel );
            }
            // An empty name stops here after the morph and rotation reset. Otherwise the current
            // clothes are hidden and destroyed, objSex is cleared and the model is hidden before
            // the level change starts.
            if ( !string.IsNullOrEmpty( scenename ) )
            {
                if ( CreateCloth.currentModle != null )
                {
                    objRoation.Rotation( Loading.GoModel );
                    AP.AnimatorTposeEvent();
                    if ( CreateCloth.ClothsObject != null )
                    {
                        CreateCloth.ClothsObject.SetActive( false );
                    }
                    Destroy( CreateCloth.ClothsObject );
                    CreateCloth.objSex = string.Empty;
                    CreateCloth.currentModle.SetActive( false );
                }
                SceneSwitchingS.ChangeScene( scenename );
            }
        }
        /// <summary>
        /// 设置背景
        /// </summary>
        /// <param name="paraDic[0]">本地地址</param>
        public void ChangeBackGroundPath( Dictionary<string, string> paraDic )
        {
            // The path goes to BackGroundBehaviour.TexturesLoad unchanged; an empty path loads
            // nothing.
            string path = paraDic["path"];
            bgBll.TexturesLoad( path );
        }
        #endregion 更换场景

        #region 音效调节
        /// <summary>
        /// 客户端音效控制
        /// </summary>
        public void ChangeVolume( Dictionary<string, string> paraDic )
        {
            // Both volume handlers read the same Volume key. This one feeds MainAudioEvent, and
            // ChangeMusicVolume feeds BackAudioEvent.
            string volume = paraDic["Volume"];
            mPlay.MainAudioEvent( volume );
        }

        public void ChangeMusicVolume( Dictionary<string, string> paraDic )
        {
            string volume = paraDic["Volume"];
            mPlay.BackAudioEvent( volume );
        }
        #endregion 音效调节

        #region 灯光
        /// <summary>
        /// 加载灯光类型 //bolLightType=false标准光，//bolLightType=true低光照
        /// </summary>
        /// <param name="paraDic">1低光照，其他标准光</param>
        public void ChangeLight( Dictionary<string, string> paraDic )
        {
            string lightValue = paraDic["Value"];
            // Only "1" selects low light. LowLightSet acts only on true, so false is just recorded
            // in bolLightType for later scene setups.
            if ( lightValue == "1" )
            {
                bolLightType = true;
            }
            else
            {
                bolLightType = false;
            }
            llBll.LowLightSet( bolLightType );
        }
        #endregion 灯光

        /// <summary>
        /// 常规动画播放 动作事件 paraDic["Path"]="Test1/TPose;",paraDic["Postion"])=0--1,1--2,2--3
        /// </summary>
        /// <param name="paraDic">外部动画常规流类型动作信息</param>
        public void AnimationActionPlay( Dictionary<string, string> paraDic )
        {
            string poseMessage = paraDic["Path"];
            // Postion is split on commas, so "0,1,2" gives three strings, which are passed along
            // with Path to AnimationPoseActivePlay.
            string[] keyValue = paraDic["Postion"].Split( ',' );
            AP.AnimationPoseActivePlay( poseMessage, keyValue );
        }
    }
}

/*
 * Drives scene changes in two steps. ChangeScene records the requested name in changeSceneName and
 * sets changebol for known names. It then detaches AR prefab children and starts an asynchronous
 * level load. ChangeSceneSet, called afterwards with a scene name, configures camera, lighting and
 * background for that name and reports completion to the Android side. changebol links the two
 * calls, so that setup runs once per requested change.
 */
using UnityEngine;
using SolraTec;

/// <summary>
/// 场景管理
/// </summary>
public class SceneSwitchingS : MonoBehaviour
{
    private LowLightSetBehaviour llBll = new LowLightSetBehaviour();/// <summary>灯光(SolraTec)</summary>
    public static GameObject gocamera;/// <summary>相机</summary>
    public static GameObject backgroundPlane; /// <summary>设置背景图片载体</summary>
    public static string changeSceneName = string.Empty;/// <summary>设置场景切换场景名称</summary>
    private static bool changebol = false;//判断是切换场景还是加载当前场景
    public static AsyncOperation async = null;/// <summary>返回该操作是否已完成error</summary>
    /// <summary>切换场景</summary>
    /// <param name="scenename">切换场景名字</param>
    public static void ChangeScene( string scenename )
    {
        GetMessages.bolStandby = false;
        GetMessages.bolBreath = false;
        changeSceneName = scenename;
        changebol = true;
        // class_face has no level of its own. It loads class_cloth while changeSceneName stays
        // "class_face", so ChangeSceneSet and BackGroundBehaviour pick the face settings. An
        // unknown name is loaded as given with changebol cleared, so no setup follows.
        switch ( scenename )
        {
            case "class_cloth":
                scenename = "class_cloth";
                break;
            case "class_face":
                scenename = "class_cloth";
                break;
            case "class_ar":
                scenename = "class_ar";
                GUISkinStyle.display = false;
                Vuforia.DefaultTrackableEventHandler.isFirstRunning = false;
                break;
            default:
                changebol = false;
                break;
        }
        // Children are detached while the AR level is still loaded, before the new load begins.
        ChangeDetachChildren();
        // Model was marked to survive loads, so its position is reset to the origin for the next
        // scene.
        Loading.GoModel.transform.position = new Vector3( 0, 0, 0 );
        async = Application.LoadLevelAsync( scenename );
    }
    /// <summary>
    /// 释放Prefab
    /// </summary>
    public static void ChangeDetachChildren()
    {
        if (Application.loadedLevelName == "class_ar")
		{
			// Unparents whatever sits under the tracked target named by objName; objName is
			// cleared afterwards whichever level is loaded.
			GameObject prefabObj = GameObject.Find( Vuforia.DefaultTrackableEventHandler.objName );
			if ( prefabObj != null )
			{
				prefabObj.transform.DetachChildren();
			}
			Destroy( AnimatorPlay.currentToolModel );
		}
		Vuforia.DefaultTrackableEventHandler.objName = string.Empty;
    }
    /// <summary>加载动画</summary>
    public void ChangeSceneSet( string scenename )
    {
        // Without a pending change from ChangeScene the name is blanked and the switch is skipped.
        // Each handled case clears changebol, so a repeated call does nothing. Example:
        // ChangeScene("class_face") followed by ChangeSceneSet("class_face") applies the face
        // scale and the bg_face_1 texture once.
        if ( !changebol )
        {
            scenename = string.Empty;
        }
        if ( scenename != string.Empty )
        {
            switch ( scenename )
            {
                case "class_cloth":
                    GUISkinStyle.display = false;
                    gocamera = GameObject.Find( "Main Camera" );
                    // Reapplies the stored light mode in the freshly loaded level.
                    llBll.LowLightSet( GetMessages.bolLightType );
                    backgroundPlane = GameObject.Find( "Plane" );
                    backgroundPlane.transform.localScale = new Vector3( 5.613757f, 4.672263f, 14.10971f );
                    if ( backgroundPlane != null )
                    {
                        // Loads the default background from Resources, replacing any image set
                        // earlier through BackGroundBehaviour.
                        Texture2D texture = (Texture2D)Resources.Load( "texture/bg_cloth_1" );
                        backgroundPlane.renderer.material.mainTexture = texture;
                    }
                    sendToPlatform.ChangeSceneFinish( "class_cloth" );
                    changebol = false;
                    break;
                case "class_face":
                    GUISkinStyle.display = true;
                    gocamera = GameObject.Find( "Main Camera" );
                    llBll.LowLightSet( GetMessages.bolLightType );
                    backgroundPlane = GameObject.Find( "Plane" );
                    backgroundPlane.transform.localScale = new Vector3( 8.622502f, 7.176402f, 21.67193f );
                    if ( backgroundPlane != null )
                    {
                        Texture2D texture = (Texture2D)Resources.Load( "texture/bg_face_1" );
                        backgroundPlane.renderer.material.mainTexture = texture;
                    }
                    sendToPlatform.ChangeSceneFinish( "class_face" );
                    changebol = false;
                    break;
                case "class_ar":
                    // The AR case touches neither camera nor background; it resets the AR time
                    // count and reapplies the light mode.
                    ReceiveAR.timeCountNumber = 0;
                    llBll.LowLightSet( GetMessages.bolLightType );
                    sendToPlatform.ChangeSceneFinish( "class_ar" );
                    changebol = false;
                    break;
                default:
                    break;
            }
        }
    }
}

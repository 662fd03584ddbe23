/*
 * Notifies the Android host of app events. Each public static method logs a line, then calls a
 * matching method on the current UnityPlayer activity through the JNI bridge. ChangeSceneFinish
 * passes the scene name, and the others send a fixed string or no argument.
 */
using UnityEngine;

namespace SolraTec
{
    public class sendToPlatform : MonoBehaviour
    {

        /// <summary>
        /// //unity启动结束
        /// </summary>
        public static void StartAPPFinnish()
        {
            Debug.Log( "log.StartAPPFinnish" );
            StartAPPFinishFromUnity3D_Android();
        }
        /// <summary>
        /// //更换服装开始
        /// </summary>
        public static void ChangeClothStart()
        {
            Debug.Log( "log.ChangeClothStart" );
            ChangeClothStartFromUnity3D_Android();
        }

        /// <summary>
        /// //更换服装结束
        /// </summary>
        public static void ChangeClothFinnish()
        {
            Debug.Log( "log.ChangeClothFinnish" );
            ChangeClothFinishFromUnity3D_Android();
        }
        /// <summary>
        /// //切换场景结束
        /// </summary>
        public static void ChangeSceneFinish( string sceneName )
        {
            Debug.Log( "log.ChangeSceneFinish" );
            ChangeSceneFinishFromUnity3D_Android( sceneName );
        }
        /// <summary>
        /// 加载失败
        /// </summary>
        public static void SendDetectionFailedMessages()
        {
            Debug.Log( "log.DetectionFailedFromUnity3D" );
            DetectionFailedFromUnity3D_Android();
        }
        /// <summary>
        /// 跳转到AndroidActivity
        /// </summary>
        private static void StartAPPFinishFromUnity3D_Android()
        {
            using AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
            // currentActivity is the Activity hosting the player; the using declarations release
            // both Java references when the method returns.
            jo.Call( "StartAPPFinishFromUnity3D", "第二个Activity" );
        }
        /// <summary>
        /// 更换服装开始跳转到AndroidActivity
        /// </summary>
        private static void ChangeClothStartFromUnity3D_Android()
        {
            using AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
            // The method name given to Call must exist on the activity with a matching signature,
            // or the call fails at runtime.
            jo.Call( "ChangeClothStartFromUnity3D", "第二个Activity" );
        }

        /// <summary>
        /// 更换服装结束跳转到AndroidActivity
        /// </summary>
        private static void ChangeClothFinishFromUnity3D_Android()
        {
            using AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
            // Fires after a cloth change finishes, sending the same fixed text as the start
            // notification.
            jo.Call( "ChangeClothFinishFromUnity3D", "第二个Activity" );
        }
        /// <summary>
        /// 切换场景结束跳转到AndroidActivity
        /// </summary>
        private static void ChangeSceneFinishFromUnity3D_Android( string sceneName )
        {
            using AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
            // Sends the logical scene name, so class_face is reported even though class_cloth is
            // the loaded level.
            jo.Call( "ChangeSceneFinishFromUnity3D", sceneName );
        }
        /// <summary>
        /// 加载失败跳转到AndroidActivity
        /// </summary>
        private static void DetectionFailedFromUnity3D_Android()
        {
            using AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
            // This is the only notification sent without an argument.
            jo.Call( "DetectionFailedFromUnity3D" );
        }
    }
}

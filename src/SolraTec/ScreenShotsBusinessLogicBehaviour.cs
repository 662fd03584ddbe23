/*
 * Takes screenshots in two ways: a full-screen capture through Application.CaptureScreenshot, and
 * a coroutine that copies a screen rectangle into a PNG whose pixel alpha is set by the red
 * channel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace SolraTec
{
    /// <summary>
    /// 截图相关
    /// </summary>
    public class ScreenShotsBusinessLogicBehaviour : MonoBehaviour
    {
        /// <summary>
        /// 截取屏幕图片
        /// </summary>
        /// <param name="fileName">文件名称</param>
        public void CaptureScreenShot( string fileName )
        {
            // An empty or null name writes nothing, and ".png" is appended to the given name.
            if ( !string.IsNullOrEmpty( fileName ) )
            {
                Application.CaptureScreenshot( fileName + ".png" );
            }
        }
        /// <summary>
        /// 截取屏幕显示区域
        /// </summary>
        /// <param name="fileName">文件名称</param>
        public IEnumerator CaputerScreen( string fileName, string[] rectValue )
        {
            if ( !string.IsNullOrEmpty( fileName ) )
            {
                Debug.Log( "sdsss" + fileName );
                // Parsing happens before anything is hidden, so a non-numeric or missing entry
                // throws without changing the scene.
                int destx = int.Parse( rectValue[0].ToString() );
                int desty = int.Parse( rectValue[1].ToString() );
                int width = int.Parse( rectValue[2].ToString() );
                int height = int.Parse( rectValue[3].ToString() );
                GameObject objImage = GameObject.Find( "Plane" );
                // The Plane background is hidden for the capture and shown again at the end.
                objImage.SetActive( false );
                GUISkinStyle.capdiaplay = false;
                // ReadPixels needs the frame to be fully rendered, which is why the coroutine
                // waits for the end of the frame.
                yield return new WaitForEndOfFrame();//Texture2D类型要声明一下
                Texture2D tex = new Texture2D( width, height, TextureFormat.ARGB32, false );
                // The rectangle is in screen pixels measured from the bottom-left corner.
                tex.ReadPixels( new Rect( destx, desty, width, height ), 0, 0 );
                Texture2D maskedTex = new Texture2D( width, height );
                for ( int i = 0; i < width; i++ )
                {
                    for ( int j = 0; j < height; j++ )
                    {
                        Color c = tex.GetPixel( i, j );
                        c.a = 0;
                        // Pixels whose red is exactly 1 keep alpha 0 and all others get alpha 1.
                        // So white (1,1,1) becomes transparent, while (0.9,1,1) stays opaque.
                        if ( c.r != 1 )
                        {
                            c.a = 1;
                            maskedTex.SetPixel( i, j, c );
                        }
                        else
                        {
                            maskedTex.SetPixel( i, j, c );
                        }
                    }
                }
                tex.Apply();
                byte[] bytes = maskedTex.EncodeToPNG();
                File.WriteAllBytes( fileName + ".png", bytes );
                Destroy( tex );
                Destroy( maskedTex );
                objImage.SetActive( true );
                GUISkinStyle.capdiaplay = true;
            }
        }
    }
}

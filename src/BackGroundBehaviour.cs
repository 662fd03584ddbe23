/*
 * Loads an image file from a local path and shows it as the texture of the scene's "Plane" object,
 * rescaling that plane to the size used for the current scene.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 本地更换背景
/// </summary>
public class BackGroundBehaviour : MonoBehaviour
{
    /// <summary>
    /// 更换背景 图片本地路径  Test：TexturesLoad("c:/a/a/text.png")
    /// </summary>
    /// <param name="imagePath">图片本地路径</param>
    public void TexturesLoad( string imagePath )
    {
        // Only the empty string is skipped here; a null path passes this test, makes the
        // FileStream constructor throw, and the catch below logs it.
        if ( imagePath != string.Empty )
        {
            try
            {
                byte[] textureBytes = null;
                FileStream fsImage = new FileStream( imagePath, FileMode.Open, FileAccess.Read );
                textureBytes = new byte[fsImage.Length];
                fsImage.Read( textureBytes, 0, (int)fsImage.Length );
                fsImage.Close();
                fsImage.Dispose();

                if ( textureBytes != null )
                {
                    string scene = SceneSwitchingS.changeSceneName;
                    GameObject b = GameObject.Find( "Plane" );
                    // LoadImage replaces the 1x1 starting size with the decoded image's own
                    // dimensions.
                    Texture2D texture = new Texture2D( 1, 1 );
                    texture.LoadImage( textureBytes );
                    // These scale values match the ones ChangeSceneSet applies for each scene; any
                    // other scene name keeps the plane's current scale.
                    if ( scene == "class_cloth" )
                    {
                        b.transform.localScale = new Vector3( 5.613757f, 4.672263f, 14.10971f );
                    }
                    if ( scene == "class_face" )
                    {
                        b.transform.localScale = new Vector3( 8.622502f, 7.176402f, 21.67193f );
                    }
                    b.renderer.material.mainTexture = texture;
                }
            }
            catch
            {
                Debug.Log( "log.BackGround TexturesLoad bug" );
            }
        }
    }
}

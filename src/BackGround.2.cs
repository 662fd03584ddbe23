/*
 * Reads an image file into a texture and sets it as the main texture of the "Plane" object. It
 * rescales the plane first when the loaded level is "class_cloth" or "class_face". Any exception
 * is caught and logged, which leaves the background unchanged.
 */
using UnityEngine;
using System.IO;

public class BackGround :MonoBehaviour{
	 
	public static void TexturesLoad(string imagePath)
	{
		  try
		  {
		    byte[] bytes = null;
			  FileStream file = new FileStream(imagePath, FileMode.Open,FileAccess.Read);//创建一个图片文件
			  bytes = new byte[file.Length];
			  file.Read(bytes,0,(int)(file.Length)); //从二进制中获得图形信息
			  file.Close();
			  file.Dispose();
			  if(bytes != null)
			  {    
				    string levelName = Application.loadedLevelName;
			        GameObject obj_bg = GameObject.Find("Plane");
			        // The 1x1 size is only a starting size; LoadImage resizes the texture to match
			        // the image.
			        Texture2D SetImageTextur = new Texture2D(1, 1); //创建纹理2d  
			        SetImageTextur.LoadImage(bytes); //用二进制创建纹理2d 
					if(levelName == "class_cloth")
					{
			           obj_bg.transform.localScale = new Vector3(5.613757f, 4.672263f, 14.10971f);
					}
					if(levelName == "class_face")
					{
					   obj_bg.transform.localScale = new Vector3(8.622502f, 7.176402f, 21.67193f);;
					}
					 
				    obj_bg.renderer.material.mainTexture = SetImageTextur; //用纹理2d 设置材质贴图
			  }
		  }
		  catch
		  {
			 Debug.Log("_______BackGround TexturesLoad bug");
		  }
	}
	
}

using UnityEngine;
using System.IO;

public class Background : MonoBehaviour {
	public PoseLight poselight;
	void Awake(){
	}
	void Start () {
	}

	/// <summary>
	/// Any failure while reading, decoding or finding "Plane" is only logged, so the caller cannot
	/// tell whether the picture loaded.
	/// </summary>
	public void TexturesLoad(string imagePath){
		try{
		     using FileStream file = new FileStream (imagePath, FileMode.Open, FileAccess.Read);//生成一个文件流对象
		     byte[] bytes = new byte[file.Length];
		     file.Read (bytes, 0, (int)file.Length);

		     //选取在场景（scene）中存在的一个物体（object）plane，并指定和修改贴图
             Texture2D tt = new Texture2D (1, 1);
             tt.LoadImage (bytes);
             GameObject newplane = GameObject.Find ("Plane");
             newplane.renderer.material.mainTexture = tt;
		     file.Close ();
		     file.Dispose ();
			 newplane.transform.localScale = new Vector3(4.808928f, 4.202129f, 12.68996f);
		     string level = Application.loadedLevelName;
			 if (level == "class_pose"){
				 // The pose ID is the file name up to its first dot, e.g. "pose3.a.png" gives
				 // "pose3".
				 string[] imagename = Path.GetFileName(imagePath).Split ('.');
                 string pose_ID = imagename [0];
				 poselight = new PoseLight();
                 poselight.PlayPoseLight (pose_ID);
			 }
		}catch(System.Exception error){
			Debug.Log("log.TexturesLoad="+error.Message);
		}
	}
}

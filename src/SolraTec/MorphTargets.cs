/*
 * Turns face morph data into head mesh vertices. Loaders read per-key vertex offsets from files,
 * register each key in morphDict with an index into attributeProgress, and append it to
 * attributes. FaceInfoChange, SetMorphParamsZero and SetAttributeProgress set those weights from
 * JSON, defaults or animation frames, then call SetMorphs. SetMorphs rebuilds every part named in
 * CreateCloth.HeadModelName from sourceMeshDic, rotates eyes, teeth and tongue about the pivot
 * fields, adds skin offsets, and writes the result to _workingMeshDic. Start must run first,
 * because it creates morphDict and animDict.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using LitJson;

namespace SolraTec
{
    public class MorphTargets : MonoBehaviour
    {
				/// <summary>
				/// Offset arrays keyed by attribute name. An existing key makes both loaders skip
				/// the file, so each key is loaded only once.
				/// </summary>
				public Dictionary<string, Array> _bledshapearray = new Dictionary<string, Array>();

				/// <summary>
				/// Unchanged meshes keyed by head part name. Every morph is computed from these.
				/// </summary>
				public Dictionary <string , Mesh> sourceMeshDic = new Dictionary<string , Mesh>();
				/// <summary>
				/// Meshes that receive the computed vertices and normals. SetMorphs needs an entry
				/// for every name in CreateCloth.HeadModelName.
				/// </summary>
				public Dictionary <string , Mesh> _workingMeshDic = new Dictionary<string , Mesh>();
				/// <summary>
				/// Scratch meshes that SetMorphs recreates on each call.
				/// </summary>
				public Dictionary <string , Mesh> meshDic = new Dictionary<string , Mesh>();

        internal class BlendShapeVertex
        {
            /// <summary>
            /// Index into the source mesh's vertex array. The binary loader stores an int16
            /// reinterpreted as ushort.
            /// </summary>
            public ushort originalIndex;
            /// <summary>
            /// Offset already divided by 100 by the loaders.
            /// </summary>
            public Vector3 position;
            public Vector3 normal;
        }
        internal class BlendShape
        {
            public BlendShapeVertex[] vertices;
        }
        internal class AnimationAttrVal
        {
            public string attrName;
            public float[] values;
        }
        internal class AnimationDef
        {
            public string description;
            public int frames;
            public int nAttr;
            public AnimationAttrVal[] attrVal;
        }
        /// <summary>
        /// Indexed by the number that animDict stores for each animation description.
        /// </summary>
        private AnimationDef[] _animations;
        public List<string> attributes;
        /// <summary>
        /// One weight per registered key, at the index that morphDict gives. It grows by one for
        /// each new key.
        /// </summary>
        public float[] attributeProgress;
			public static float fEyer_x ;
		public static float fEyer_y ;
		public static float fEyel_x ;
		public static float fEyel_y ;
		public static float fTeethu_x ;
		public static float fTeethd_x ;
		public static float fskin ;
		/// <summary>
		/// Static counter of registered keys. It also gives the index the next key receives.
		/// </summary>
		public static int numAttr ;
	/// <summary>
	/// Holds "name,value;name,value" lists built by jsDateInfo, one per model gender.
	/// </summary>
	public static string faceAnimName_G = string.Empty;
		public static string faceAnimName_M = string.Empty;
		/// <summary>
		/// Comma-separated keys set by the last FaceInfoChange. ReSetMorph uses it to zero them.
		/// </summary>
		public static string facenamearr = string.Empty;
			float pi = 3.1415926f;

				/// <summary>
				/// Attribute key mapped to its attributeProgress index, stored as a decimal string.
				/// </summary>
				public Dictionary<string , string> morphDict;
				private Dictionary<string , string> animDict;

		/// <summary>
		/// Rotation pivots. X rotations use only y and z; Y rotations use only x and y.
		/// </summary>
		public Vector3 teethUpperOri;
		public Vector3 teethLowerOri;
		public Vector3 eyeLOri;
		public Vector3 eyeROri;

        void Start()
        {
					morphDict = new Dictionary<string , string>();
					animDict = new Dictionary<string , string>();
					SetDefaultPivots();
        }

		/// <summary>
		/// Default pivots. LoadVertexPositions can replace them with values read from file.
		/// </summary>
		public void SetDefaultPivots(){
			teethUpperOri = new Vector3(-0.006797f, 0.14973357f, 9.68677f);
			teethLowerOri = new Vector3(-0.006797f, 0.21070652f, 9.5248785f);
			eyeLOri = new Vector3(-0.30728236f, -0.1366701f, 10.296865f);
			eyeROri = new Vector3(0.31787857f, -0.13596852f, 10.2968645f);
		}

        //人脸信息
		public void FaceInfoChange( string filecontent ) {
			
			// Expects a JSON array of objects with faceName, facePath and six rotation fields. It
			// first zeros the previous face. Then for each entry it registers gender-suffixed
			// rotation keys, loads the face file, gives the face weight 1, copies the rotation
			// values, and records all these keys in facenamearr. An empty string or an empty array
			// leaves the meshes untouched, and a missing field throws.
			if( filecontent != string.Empty ){

				Debug.Log("log.filecontent=" + filecontent.ToString() );
				JsonData jsonCMDData = JsonMapper.ToObject( filecontent );
				int UseFaceDicCount = jsonCMDData.Count;
				int nIdx = 0;
				if( UseFaceDicCount > 0 ){
					
					Debug.Log("log.ReSetMorph");
					ReSetMorph();

				//已有脸部——重新设置属性

				for( int i = 0; i < UseFaceDicCount;i++ ){

					fEyer_x = float.Parse( jsonCMDData[i]["eyerRotate_x"].ToString().Trim() );
					// Produces "Eyer_X_G" for the Female model and "Eyer_X_M" otherwise.
					string str_fEyer_x = AttributeForModel("Eyer_X");
					fEyer_y = float.Parse( jsonCMDData[i]["eyerRotate_y"].ToString().Trim() );
					string str_fEyer_y = AttributeForModel("Eyer_Y");
					fEyel_x = float.Parse( jsonCMDData[i]["eyelRotate_x"].ToString().Trim() );
					string str_fEyel_x = AttributeForModel("Eyel_X");
					fEyel_y = float.Parse( jsonCMDData[i]["eyelRotate_y"].ToString().Trim() );
					string str_fEyel_y = AttributeForModel("Eyel_Y");
					fTeethu_x = float.Parse( jsonCMDData[i]["teethuRotate_x"].ToString().Trim() );
					string str_fTeethu_x = AttributeForModel("Teethu_X");
					fTeethd_x = float.Parse( jsonCMDData[i]["teethdRotate_x"].ToString().Trim() );
					string str_fTeethd_x = AttributeForModel("Teethd_X");
					string str_fTongue_x = AttributeForModel("Tongue_X");
				

					string str_faceName = jsonCMDData[i]["faceName"].ToString();
					string filePath = jsonCMDData[i]["facePath"].ToString();

					Debug.Log(filePath);
					LoadMorphFileByBinary( filePath , str_faceName);
					fskin = 1.0f;
					// If the face file did not exist and the key was never registered, this lookup
					// throws KeyNotFoundException.
					nIdx = int.Parse( morphDict[str_faceName] );
					attributeProgress[nIdx] = fskin;
					nIdx = int.Parse( morphDict[str_fEyer_x] );
					attributeProgress[nIdx] = fEyer_x;
					nIdx = int.Parse( morphDict[str_fEyer_y] );
					attributeProgress[nIdx] = fEyer_y;
					nIdx = int.Parse( morphDict[str_fEyel_x] );
					attributeProgress[nIdx] = fEyel_x;
					nIdx = int.Parse( morphDict[str_fEyel_y] );
					attributeProgress[nIdx] = fEyel_y;
					nIdx = int.Parse( morphDict[str_fTeethu_x] );
					attributeProgress[nIdx] = fTeethu_x;
					nIdx = int.Parse( morphDict[str_fTeethd_x] );
					attributeProgress[nIdx] = fTeethd_x;
					nIdx = int.Parse( morphDict[str_fTongue_x] );
					attributeProgress[nIdx] = fTeethd_x;

					//数组的名字加在一起，重新赋值时可以直接清空
					facenamearr = facenamearr
												+ str_faceName+ "," 
												+ str_fEyer_x+ "," 
												+ str_fEyer_y+ "," 
												+ str_fEyel_x+ "," 
												+ str_fEyel_y+ "," 
												+ str_fTeethu_x+ "," 
												+ str_fTeethd_x+ "," 
												+ str_fTongue_x+ ",";
				}
				if( facenamearr != string.Empty ){
					// Drops the trailing comma, so "a,b," becomes "a,b".
					facenamearr = facenamearr.Substring( 0 , facenamearr.Length - 1 );
				}
					SetMorphs();
				}
			}
		}

				/// <summary>
				/// Appends "_G" or "_M" according to the current model name. A new key gets the
				/// next numAttr index and weight 0. A key that already exists is returned with its
				/// weight kept. Callers pass "Part_Axis" names so that SetMorphs can split the
				/// result into three parts.
				/// </summary>
				private string AttributeForModel( string str){
					string modelName = string.Empty;
					if (CreateCloth.currentModle.name == "Female")
					{
						modelName = "G";
					}
					else
					{
						modelName = "M";
					}

					str = str + "_" + modelName;
			if( !morphDict.ContainsKey( str ) ){
				morphDict.Remove( str );
				morphDict.Add( str , numAttr.ToString() );
				numAttr ++;
				
				// Every new registration grows attributeProgress to numAttr entries, keeping the
				// values set before this call.
				System.Array.Resize( ref attributeProgress, numAttr );
				
				attributeProgress[numAttr - 1] = 0f;
				
				attributes.Remove( str );
				attributes.Add( str );
			}
			
			return str;
		}
		
		//背景信息
		public void FaceAnimInfo( string filecontent ) {

			// Expects standbyPath, loadExpressions, animGirlFace and animManFace. Both
			// default-name strings are cleared first, and the loop fills the girl list on pass 0
			// and the man list on pass 1. The animation file is loaded only when its path is
			// non-empty.
			if( filecontent != string.Empty ){
				faceAnimName_G = string.Empty;
				faceAnimName_M = string.Empty;

				JsonData jsonCMDData = JsonMapper.ToObject( filecontent );
				string standbyPath = jsonCMDData["standbyPath"].ToString().Trim();
				ReceiveMessages.standbyPath = standbyPath;
				string loadExpressions = jsonCMDData["loadExpressions"].ToString().Trim();

				JsonData jsonData = null;
				for( int i = 0; i < 2; i ++ ){

					if( i == 0 ){
						jsonData = jsonCMDData["animGirlFace"];
						faceAnimName_G = jsDateInfo( jsonData );
					}
					else{
						jsonData = jsonCMDData["animManFace"];
						faceAnimName_M = jsDateInfo( jsonData );
					}
				}

				if( loadExpressions != string.Empty ){
					LoadAnimationFile( loadExpressions );
				}
				
				
			}
		}
		/// <summary>
		/// For each entry, loads the morph file and appends "faceName,faceInt;". The last semicolon
		/// is removed, so two entries give "a,0;b,1". An empty array returns an empty string.
		/// </summary>
		private string jsDateInfo( JsonData jsconfig  ){
			string str = string.Empty;
			int jsonDateCount = jsconfig.Count;
			if( jsonDateCount > 0 ){
				for( int i = 0; i < jsonDateCount;i++ ){
					string faceName = jsconfig[i]["faceName"].ToString();
					string facePath = jsconfig[i]["facePath"].ToString();
					string faceInt = jsconfig[i]["faceInt"].ToString();
					str = str 
							+ faceName + "," 
							+ faceInt + ";";
					LoadMorphFileByBinary( facePath , faceName );
				}
				//最后一个；截掉
				str = str.Substring( 0 , str.Length - 1 );
			}
			return str;
		}
		//设置值为0
		public void SetMorphParamsZero(){

			// Restores each default key of the current gender to the value listed in
			// faceAnimName_G or faceAnimName_M, then rebuilds the meshes.
			string faceAnimNames = string.Empty;
			if (CreateCloth.currentModle.name == "Female")
			{
				faceAnimNames = faceAnimName_G;
			}
			else
			{
				faceAnimNames = faceAnimName_M;
			}
			if( faceAnimNames != string.Empty ){
				string[] strfacenamearr = faceAnimNames.Split(';');
			
			// For "a,0;b,0.5", key a gets weight 0 and key b gets 0.5.
			for( int i = 0 ; i < strfacenamearr.Length ; i ++ ){
				string[] strfacenamePoints = strfacenamearr[i].Split(',');
				
				string str = strfacenamePoints[0].ToString();
				string points = strfacenamePoints[1].ToString();
				int nIdx = int.Parse(morphDict[str]);
				attributeProgress[nIdx] = float.Parse( points );
			}
			SetMorphs();
			}
		}//SetMorphParamsZero

			
        /// <summary>
        /// Ignores unknown animation names. Defaults are restored first, so keys that this
        /// animation does not list return to their base values before its frame values are written.
        /// </summary>
        public void SetAttributeProgress(string animName, float playProgress)
        {
            if (animDict.ContainsKey(animName))
            {
                int id = int.Parse(animDict[animName]);
			
							SetMorphParamsZero();
				
                for (int i = 0; i < _animations[id].nAttr; i++)
                {

									int nIdx = int.Parse(morphDict[_animations[id].attrVal[i].attrName]);
									float[] frameValues = _animations[id].attrVal[i].values;
									if( frameValues.Length > 0 ){
										// With 30 frames and progress 0.5 this gives frame 15.
										// Progress 1 gives 30, which is clamped to 29.
										int frame = Mathf.Clamp( (int)(_animations[id].frames * playProgress) , 0 , frameValues.Length - 1 );
										attributeProgress[nIdx] = frameValues[frame];
									}

                }
                SetMorphs();
            }
        }

        /// <summary>
        /// Always starts from the source meshes, so the result depends only on the current weights
        /// and not on earlier calls.
        /// </summary>
        public void SetMorphs()
        {
		
			Vector3[] eyelp = null;
			Vector3[] eyerp = null;
			Vector3[] teethup = null;
			Vector3[] teethdp = null;
			Vector3[] tonguep = null;
			Vector3[] Bodyp = null;
			Vector3[] skinBlendp = null;
			Vector3[] eyelBlendp  = null;
			Vector3[] eyerBlendp = null;
			Vector3[] teethutempp = null;
			Vector3[] teethdtempp = null;
			Vector3[] tonguetempp = null;
			Vector3[] vertices = null;

		string modelName = string.Empty;
		
		string meshName = string.Empty;

		if (CreateCloth.currentModle.name == "Female")
		{
			modelName = "G";
		}
		else
		{
			modelName = "M";
		}

		// The last call's meshes are released before this call makes new ones.
		foreach( Mesh oldMesh in meshDic.Values ) Destroy( oldMesh );
		meshDic = new Dictionary<string, Mesh>();

		// Each part gets a fresh mesh holding the source vertices and normals. Any name other than
		// the five listed is treated as the upper teeth.
		for( int u = 0; u < CreateCloth.HeadModelName.Length ; u ++ ){
			meshName = CreateCloth.HeadModelName[u].ToString();
				if( sourceMeshDic.ContainsKey( meshName ) && sourceMeshDic[meshName] != null ){
						Mesh worker = new Mesh();
						
						meshDic.Remove( meshName );

						meshDic.Add( meshName , worker );
						
						meshDic[ meshName].vertices = sourceMeshDic[meshName].vertices;
						meshDic[ meshName].normals = sourceMeshDic[meshName].normals;
					
						//orgininal version of mesh is required for blend shapes
					if( meshName == "skin" ){
				Bodyp = meshDic[ meshName].vertices;
					}
					else if( meshName == "eye_l" ){
				eyelp = meshDic[ meshName].vertices;

					}
					else if( meshName == "eye_r" ){
				eyerp = meshDic[ meshName].vertices;

					}
					else if( meshName == "tongue" ){
				tonguep = meshDic[ meshName].vertices;
					}
					else if( meshName == "teeth_d" ){
				teethdp = meshDic[ meshName].vertices;

					}
					else{
				teethup = meshDic[ meshName].vertices;

					}

				}

			}

			// Skips keys whose weight is about zero and keys belonging to the other gender.
			for ( ushort i = 0; i < attributes.Count; i++ ){
				string str = attributes[i].ToString();
				int nIdx = int.Parse(morphDict[str]);
				if ( Mathf.Approximately( attributeProgress[nIdx] , 0.0f ) ){
					continue ;
				}

				// "Eyel_X_G" splits into Eyel, X and G.
				string[] items = attributes[i].Split( new Char[]{'_'} );

				if ( modelName != items[2].ToString()) {
					continue ;
				}

				string strr = string.Empty;
				//表情替换的类型
				switch( items[0] ){
				case "Eyel":
					strr = "eye_l";
					break;
				case "Eyer" :
					strr = "eye_r";
					break;
				case "Teethu":
					strr = "teeth_u";
					break;
				case "Teethd" :
					strr = "teeth_d";
					break;
				case "Tongue":
					strr = "tongue";
					break;
				case "Skin":
					strr = "skin";
					break;
				default:
					break;
				}

				if(  !sourceMeshDic.ContainsKey( strr ) || strr == string.Empty || sourceMeshDic[ strr ] == null  ){
				//跳出单次循环
					continue ;
				}
				
				
				// Mesh.vertices returns a new array, so the source mesh is not changed. Once a
				// part has a result, later keys for the same part continue from that result, so
				// their rotations stack.
				vertices = sourceMeshDic[ strr ].vertices;
				if( items[0] == "Eyel" && items[1] == "X" ){
					float s = 0.0f;
					for (ushort n = 0; n < vertices.Length; n++ ){
						if( eyelBlendp != null ){
							vertices = eyelBlendp;
						}
						
						Vector3 temp = vertices[n];
						temp.y -= eyeLOri.y ;
						temp.z -= eyeLOri.z ;
						// Maps weight 0..1 to s = -1..1. Positive s tilts up to pi/18 (10 degrees)
						// and negative s up to pi/12 (15 degrees). Weight 0.75 gives s = 0.5,
						// which is 5 degrees. Weight 0.5 gives no rotation.
						s = attributeProgress[nIdx] * 2f - 1.0f;
						float angle ;
						if( s > 0 ){
							angle = s * pi / 18;
						}
						else{
							angle = s * pi / 12;
						}
						float oldY = temp.y;
						// Rotates in the y-z plane about the pivot, which is a turn around the X
						// axis.
						temp.y = (float)Math.Cos(angle) * temp.y + (float)Math.Sin(angle) * temp.z;
						temp.z = -(float)Math.Sin(angle) * oldY + (float)Math.Cos(angle) * temp.z;
						temp.y += eyeLOri.y;
						temp.z += eyeLOri.z;
						
						vertices[n] = temp;
					}
					eyelBlendp = vertices;
				}
				else if( items[0] == "Eyel" && items[1] == "Y" ){
					float t = 0.0f;
					for (ushort n = 0; n < vertices.Length; n++ ){
						if( eyelBlendp != null ){
							vertices = eyelBlendp;
						}
						Vector3 temp = vertices[n];
						temp.x -= eyeLOri.x;
						temp.y -= eyeLOri.y;
						// Weight 0 to 1 maps to -20 to +20 degrees. For example, weight 1 gives
						// pi/9.
						t = (attributeProgress[nIdx] * 2f - 1.0f) * pi/9;
						
						float oldX = temp.x;
						// Rotates in the x-y plane about the pivot, which is a turn around the Z
						// axis.
						temp.x = (float)Math.Cos(t) * temp.x + (float)Math.Sin(t) * temp.y;
						temp.y = -(float)Math.Sin(t) * oldX + (float)Math.Cos(t) * temp.y;
						temp.x += eyeLOri.x;
						temp.y += eyeLOri.y;
						
						vertices[n] = temp;
					}
					eyelBlendp = vertices;
				}
				else if( items[0] == "Eyer" && items[1] == "X" ){
					float s = 0.0f;
					for (ushort n = 0; n < vertices.Length; n++ ){
						if( eyerBlendp != null ){
							vertices = eyerBlendp;
						}
						Vector3 temp = vertices[n];
						temp.y -= eyeROri.y ;
						temp.z -= eyeROri.z ;
						s = attributeProgress[nIdx] * 2f - 1.0f;
							float angle ;
						if( s > 0 ){
							angle = s * pi / 18;
						}
						else{
							angle = s * pi / 12;
						}
						float oldY = temp.y;
						temp.y = (float)Math.Cos(angle) * temp.y + (float)Math.Sin(angle) * temp.z;
						temp.z = -(float)Math.Sin(angle) * oldY + (float)Math.Cos(angle) * temp.z;
						temp.y += eyeROri.y;
						temp.z += eyeROri.z;
						
						vertices[n] = temp;
					}
					eyerBlendp = vertices;
				}
				else if( items[0] == "Eyer" && items[1] == "Y" ){
				
					float t = 0.0f;
					for (ushort n = 0; n < vertices.Length; n++ ){
						if( eyerBlendp != null ){
							vertices = eyerBlendp;
						}
						Vector3 temp = vertices[n];
						temp.x -= eyeROri.x;
						temp.y -= eyeROri.y;
						t = (attributeProgress[nIdx] * 2f - 1.0f) * pi/9;
						
						float oldX = temp.x;
						temp.x = (float)Math.Cos(t) * temp.x + (float)Math.Sin(t) * temp.y;
						temp.y = (float)-Math.Sin(t) * oldX + (float)Math.Cos(t) * temp.y;
						temp.x += eyeROri.x;
						temp.y += eyeROri.y;
						
						vertices[n] = temp;
					}
					eyerBlendp = vertices;
				}
				else if( items[0] == "Teethu" && items[1] == "X" ){
					for (ushort n = 0; n < vertices.Length; n++ ){

						if( teethutempp != null ){
							vertices = teethutempp;
						}
					Vector3 temp = vertices[n];
						temp.y -= teethUpperOri.y ;
						temp.z -= teethUpperOri.z ;
						// Here the weight is not recentred: weight 1 gives pi/18 (10 degrees) and
						// weight 0 gives no turn.
						float angle = (attributeProgress[nIdx] ) * pi/18;
						float oldY = temp.y;
						temp.y = (float)Math.Cos(angle) * temp.y + (float)Math.Sin(angle) * temp.z;
						temp.z = -(float)Math.Sin(angle) * oldY + (float)Math.Cos(angle) * temp.z;
						temp.y += teethUpperOri.y;
						temp.z += teethUpperOri.z;
						
						vertices[n] = temp;
					}
					teethutempp = vertices;
				}
				else if( items[0] == "Teethd" && items[1] == "X" ){
					for (ushort n = 0; n < vertices.Length; n++ ){
						if( teethdtempp != null ){
							vertices = teethdtempp;
						}

						Vector3 temp = vertices[n];
						temp.y -= teethLowerOri.y ;
						temp.z -= teethLowerOri.z ;
						float angle = (attributeProgress[nIdx] ) * pi/18;
						float oldY = temp.y;
						temp.y = (float)Math.Cos(angle) * temp.y + (float)Math.Sin(angle) * temp.z;
						temp.z = -(float)Math.Sin(angle) * oldY + (float)Math.Cos(angle) * temp.z;
						temp.y += teethLowerOri.y;
						temp.z += teethLowerOri.z;
						
						vertices[n] = temp;
					}
					teethdtempp = vertices;
				}
				else if( items[0] == "Tongue" && items[1] == "X" ){
					for (ushort n = 0; n < vertices.Length; n++ ){
						
						if( tonguetempp != null ){
							vertices = tonguetempp;
						}
						Vector3 temp = vertices[n];
						// The tongue turns about the lower-teeth pivot.
						temp.y -= teethLowerOri.y ;
						temp.z -= teethLowerOri.z ;
						float angle = (attributeProgress[nIdx] ) * pi/18;
						float oldY = temp.y;
						temp.y = (float)Math.Cos(angle) * temp.y + (float)Math.Sin(angle) * temp.z;
						temp.z = -(float)Math.Sin(angle) * oldY + (float)Math.Cos(angle) * temp.z;
						temp.y += teethLowerOri.y;
						temp.z += teethLowerOri.z;
						
						vertices[n] = temp;
					}
					tonguetempp = vertices;
				}
				else if( _bledshapearray.ContainsKey( attributes[i] ) ){
					Array jaggedArray = _bledshapearray[ attributes[i] ];
					
					var jagEnum = jaggedArray.GetEnumerator();

					int index = 0;
					
					// For the one-dimensional arrays the loaders store, this is the element count,
					// so every element is applied.
					int rank = jaggedArray.GetLength(jaggedArray.Rank-1);
					if( skinBlendp != null ){
							vertices = skinBlendp;
						}
					while(jagEnum.MoveNext())
					{
						
						if (index < rank)
						{
							MorphTargets.BlendShapeVertex temp = (MorphTargets.BlendShapeVertex)jagEnum.Current;

							if( temp.originalIndex < vertices.Length ){
								vertices[temp.originalIndex] += (temp.position * attributeProgress[nIdx]);
							}
							index++;
						}
						
					}
					skinBlendp = vertices;
				}
			}

			// A part with no applied key gets its unchanged source vertices. Normals are always
			// the source normals.
			for (int i = 0; i < CreateCloth.HeadModelName.Length; i ++){
				string str = CreateCloth.HeadModelName[i].ToString();
				if( str == "skin" ){
					if( skinBlendp != null ){
						Bodyp = skinBlendp;
						meshDic[ str ].vertices = Bodyp;
					}
					else{
						meshDic[ str ].vertices = Bodyp;
					}
				}
				else if( str == "eye_l" ){
					if( eyelBlendp != null ){
						eyelp = eyelBlendp;
						meshDic[ str ].vertices = eyelp;
					}
					else{
						meshDic[ str ].vertices = eyelp;
					}
				}
				else if( str == "eye_r" ){
					if( eyerBlendp != null ){
						eyerp = eyerBlendp;
						meshDic[ str ].vertices = eyerp;
					}
					else{
						meshDic[ str ].vertices = eyerp;
					}
				}
				else if( str == "tongue" ){
					if( tonguetempp != null ){
						tonguep = tonguetempp;
						meshDic[ str ].vertices = tonguep;
					}
					else{
						meshDic[ str ].vertices = tonguep;
					}
				}
				else if( str == "teeth_d" ){
				if( teethdtempp != null ){
						teethdp = teethdtempp;
						meshDic[ str ].vertices = teethdp;
					}
					else{
						meshDic[ str ].vertices = teethdp;
					}
				}
				else {
				if( teethutempp != null ){
						teethup = teethutempp;
						meshDic[ str ].vertices = teethup;
					}
					else{
						meshDic[ str ].vertices = teethup;
					}

				}
				//重建数组
				_workingMeshDic[ str].vertices = meshDic[ str ].vertices;
				// Throws if _workingMeshDic has no entry for a name in CreateCloth.HeadModelName.
				_workingMeshDic[ str ].normals = meshDic[ str ].normals;
			}
			
			ResetFaceSkin();

        }

		private void ResetFaceSkin(){
			// Normals are only recalculated in the class_face view (level class_cloth, told apart
			// by SceneSwitchingS.changeSceneName), where "skin" carries a SkinnedMeshRenderer.
			string levelName = SceneSwitchingS.changeSceneName;
			if( levelName == "class_face" ){
				
				// RecalculateNormals on sharedMesh affects every renderer that shares that mesh.
				GameObject skin = GameObject.Find( "skin" );
				if( skin != null ){
					SkinnedMeshRenderer _smr = skin.GetComponent<SkinnedMeshRenderer>();
					Mesh tempmesh = _smr.sharedMesh;
					tempmesh.RecalculateNormals();
				}

			}
		}
        /// <summary>
        /// Zeros only the keys listed in facenamearr and then clears the list. Default animation
        /// keys keep their weights. Every working mesh is restored to its source vertices and
        /// normals.
        /// </summary>
        public void ReSetMorph()
        {

			if( facenamearr != string.Empty ){
				string[] strfacenamearr = facenamearr.Split(',');
				
				for( int i = 0 ; i < strfacenamearr.Length ; i ++ ){
					string str = strfacenamearr[i].ToString();
					int nIdx = int.Parse(morphDict[str]);
					attributeProgress[ nIdx ] = 0;
				}
				facenamearr = string.Empty;
			
			}

				string str_mesh ;
			
			for( int i = 0; i < CreateCloth.HeadModelName.Length ; i ++ ){
				str_mesh = CreateCloth.HeadModelName[i].ToString();
				if( sourceMeshDic.ContainsKey( str_mesh ) && sourceMeshDic[str_mesh] != null ){

					Vector3[] tempvertices;
					Vector3[] tempNormals;
					
					tempvertices = sourceMeshDic[str_mesh].vertices;
					tempNormals = sourceMeshDic[str_mesh].normals;
					
					_workingMeshDic[ str_mesh].vertices = tempvertices;
					_workingMeshDic[ str_mesh].normals = tempNormals;
					ResetFaceSkin();
				}

			}


			
		}

		/// <summary>
		/// Binary layout: an int32 count, then per vertex an int16 index and three float32 values
		/// (14 bytes), read little-endian. A missing file is logged and leaves the key
		/// unregistered.
		/// </summary>
		public void LoadMorphFileByBinary(string path , string keyVale){
			if( !_bledshapearray.ContainsKey( keyVale ) ){

				FileInfo info = new FileInfo( path );
				if( !info.Exists ){
					print("log.LoadMorphFileByBinary_Error_path=" + path );
					return ;
				}

				FileStream fs = new FileStream( path , FileMode.Open , FileAccess.Read );

				BinaryReader br = new BinaryReader( fs  );

				//创建特征值字典
				morphDict.Remove( keyVale );
				// The key is registered before its data is read, so it stays registered even if
				// reading fails later.
				morphDict.Add( keyVale , numAttr.ToString() );
				numAttr ++;
		
				System.Array.Resize( ref attributeProgress, numAttr );
		
				attributeProgress[numAttr - 1] = 0f;
			
				attributes.Remove( keyVale );
				attributes.Add( keyVale );

				//先读取出元素的数量
				int num = br.ReadInt32();
				float morphDivide=100f;  //morphDivide的值也会根据模型的大小来改变
				// The list's starting size is limited by the bytes left. A 1400-byte file claiming
				// a million entries gets capacity (1400-4)/14 = 99. The loop still reads num
				// records, so a file that is too short ends in EndOfStreamException.
				int capacity = (int)Math.Min( Math.Max( num , 0 ) , ( fs.Length - fs.Position ) / 14 );
				List<BlendShapeVertex> bsl = new List<BlendShapeVertex>( capacity );
				for ( int i = 0; i < num; i++ ){
					BlendShapeVertex bsv = new BlendShapeVertex();

					//先读取key;
					bsv.originalIndex = (ushort)br.ReadInt16();
					//再读取value;
					bsv.position.x = br.ReadSingle()/morphDivide;
					bsv.position.y = br.ReadSingle()/morphDivide;
					bsv.position.z = br.ReadSingle()/morphDivide;

					bsl.Add( bsv );

				}

				_bledshapearray.Remove( keyVale );
				_bledshapearray.Add( keyVale , bsl.ToArray() );

				br.Close();
				fs.Close();
				fs.Dispose();
			}
			
		}

		/// <summary>
		/// Text layout: a count line, then four lines per vertex holding the index, x, y and z.
		/// Offsets are divided by 100, as in the binary loader.
		/// </summary>
		public void LoadMorphFile(string path , string keyVale)
		{
			if( !_bledshapearray.ContainsKey( keyVale ) ){

				FileInfo info = new FileInfo( path );
				if( !info.Exists ){
					print("log.LoadMorphFile_Error_path=" + path );
					return ;
				}

				StreamReader str = File.OpenText(path);
				string content = str.ReadLine();
				ushort num = (ushort)(short.Parse(content));
				float morphDivide=100f;  //morphDivide的值也会根据模型的大小来改变
				List<BlendShapeVertex> bsl = new List<BlendShapeVertex>();
				for (ushort i = 0; i < num; i++)
				{
					content = str.ReadLine();
					BlendShapeVertex bsv = new BlendShapeVertex();
					bsv.originalIndex = (ushort)(short.Parse(content));
					content = str.ReadLine();
					bsv.position.x = float.Parse(content) / morphDivide;
					content = str.ReadLine();
					bsv.position.y = float.Parse(content) / morphDivide;
					content = str.ReadLine();
					bsv.position.z = float.Parse(content) / morphDivide;
					bsl.Add(bsv);
				}

				_bledshapearray.Remove( keyVale );
				_bledshapearray.Add( keyVale , bsl.ToArray() );
				str.Close();
				str.Dispose();
			}
		}

		private static Dictionary<string , int> attrIndexDict ;

		
		/// <summary>
		/// Text layout: an animation count, then per animation a description, a frame count and an
		/// attribute count, followed by that many blocks of a name and one value line per frame. A
		/// count that is negative or larger than the file's byte length stops the load.
		/// </summary>
		public void LoadAnimationFile( string path )
		{

			FileInfo info = new FileInfo( path );
			if( !info.Exists ){
				print("log.LoadAnimationFile_Error_Path");
				return ;
			}

			
			StreamReader str = File.OpenText(path);
			string content = str.ReadLine();
			
			int num = int.Parse(content);
			if( num < 0 || num > info.Length ){
				print("log.LoadAnimationFile_Error_Count");
				str.Close();
				str.Dispose();
				return ;
			}
			_animations = new AnimationDef[num];
			animDict.Clear();
			for (int i = 0; i < num; i++)
			{
				_animations[i] = new AnimationDef();
				content = str.ReadLine();
				_animations[i].description = content;

				// A repeated description makes Dictionary.Add throw ArgumentException.
				animDict.Add(content , i.ToString());
				
				content = str.ReadLine();
				int frames = int.Parse(content);
				
				content = str.ReadLine();
				int nAttr = int.Parse(content);
				if( frames < 0 || frames > info.Length || nAttr < 0 || nAttr > info.Length ){
					print("log.LoadAnimationFile_Error_Count");
					str.Close();
					str.Dispose();
					return ;
				}
				_animations[i].frames = frames;
				_animations[i].nAttr = nAttr;
				
				List<AnimationAttrVal> aal = new List<AnimationAttrVal>(_animations[i].nAttr);
				for (int j = 0; j < _animations[i].nAttr; j++)
				{
					content = str.ReadLine();
					AnimationAttrVal aav = new AnimationAttrVal();
					aav.attrName = content;
					aav.values = new float[_animations[i].frames];
					for (int k = 0; k < _animations[i].frames; k++)
					{
						content = str.ReadLine();
						aav.values[k] = float.Parse(content);
					}
					aal.Add(aav);
				}
				_animations[i].attrVal = aal.ToArray();
			}
			str.Close();
			str.Dispose();
			
		}

        
		public void LoadTextures(string imagePath , SkinnedMeshRenderer smr)
		{
				FileStream fs = new FileStream( imagePath , FileMode.Open , FileAccess.Read);
				byte[] bytes = new byte[fs.Length];
				fs.Read(bytes, 0 , (int)(fs.Length));
				Texture2D t = new Texture2D(1, 1);
			
				// LoadImage resizes the 1x1 texture to the image's own size.
				t.LoadImage(bytes); 
				

			smr.materials[0].mainTexture = t;
			
			fs.Close();
			fs.Dispose();
			
		}


		/// <summary>
		/// Binary layout: an int16 count, then three float32 values per vertex, each divided by
		/// 100, written over vertices by position. Values past the mesh's vertex count are read but
		/// dropped.
		/// </summary>
		public void LoadVertexPositions( string filePath , Mesh workingMesh , string featureName )
		{
		
		FileInfo info = new FileInfo(filePath);
		if( !info.Exists ){
			print( "log.LoadVertexPositions Error =" + featureName);
			return;
		}
		FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
		
		BinaryReader br = new BinaryReader(fs);
		
		ushort num = (ushort)br.ReadInt16();
		
		float morphDivide=100f;  //morphDivide的值也会根据模型的大小来改变
		
		Vector3[] ver = workingMesh.vertices;
		for (int i = 0; i < num; i++)
		{
			Vector3 bsv = new Vector3();
			
			bsv.x = br.ReadSingle()/morphDivide;
			bsv.y = br.ReadSingle()/morphDivide;
			bsv.z = br.ReadSingle()/morphDivide;
			if( i < ver.Length ){
				ver[i] = bsv;
			}
		}
			

		// Eye and teeth files carry one more scaled point after the vertices. It replaces the
		// pivot that SetDefaultPivots set for that feature.
		if( featureName == "eyeL" ){
		//新加的坐标原点数据。。。。。后台可根据这个来做表情替换
			eyeLOri.x = br.ReadSingle()/morphDivide; 
			eyeLOri.y = br.ReadSingle()/morphDivide;
			eyeLOri.z = br.ReadSingle()/morphDivide;
		}
		
		
		if( featureName == "eyeR" ){
			eyeROri.x = br.ReadSingle()/morphDivide; 
			eyeROri.y = br.ReadSingle()/morphDivide;
			eyeROri.z = br.ReadSingle()/morphDivide; 
		}
		
		if( featureName == "teethUpper" ){
			teethUpperOri.x = br.ReadSingle()/morphDivide; 
			teethUpperOri.y = br.ReadSingle()/morphDivide;
			teethUpperOri.z = br.ReadSingle()/morphDivide;
		}
		
		if( featureName == "teethLower" ){
			teethLowerOri.x = br.ReadSingle()/morphDivide;
			teethLowerOri.y = br.ReadSingle()/morphDivide; 
			
			teethLowerOri.z = br.ReadSingle()/morphDivide; 
		}

		// Mesh.vertices returns a copy, so the edited array must be assigned back.
		workingMesh.vertices = ver;
		br.Close();
		fs.Close();
		fs.Dispose();
	}
        
    }
}

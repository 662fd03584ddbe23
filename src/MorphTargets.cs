/*
 * Deforms a face mesh from named per-attribute weights and loads or writes the mesh, morph,
 * animation and texture data those weights depend on. SetSmr keeps an untouched copy of the
 * renderer's mesh, LoadMorphFile fills the attribute names, weights and sparse vertex offsets, and
 * LoadAnimationFile fills keyframed weights per animation. SetMorphValue and SetAttributeProgress
 * only write weights into attributeProgress, then call SetMorph, which rebuilds every vertex from
 * the copy so weights never stack across calls. Start must run before either loader, since both
 * clear dictionaries it creates, and a "ReceiveMessages" object must exist for any setter. The
 * remaining methods convert vertex, index and morph files between text and binary layouts.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
[RequireComponent(typeof(MeshFilter))]
public class MorphTargets : MonoBehaviour {

	//顶点起始索引
	public static int nEyeLIdx;
	public static int nEyeRIdx;
	public static int nTeethUpperIdx;
	public static int nTeethLowerIdx;
	public static int nSockIdx;
	public static int nSkinIdx = 0;
	public static int nTongueIdx;
	private SkinnedMeshRenderer smr;
	/// <summary>
	/// Attribute names from the morph file; slot i here matches attributeProgress[i] and
	/// _blendShapes[i], and the text before the first underscore picks which part's start index
	/// SetMorph adds to vertex offsets.
	/// </summary>
	public string[] attributes;
	/// <summary>
	/// Holds only vertices and normals; SetMorph reads from it on every call, so it must stay
	/// unmodified after SetSmr.
	/// </summary>
	public Mesh sourceMesh;
	/// <summary>
	/// One weight per attribute. Blend shapes scale by it; eye rotations map it through 2w-1, so
	/// 0.5 is centred; teeth rotations use it directly.
	/// </summary>
	public float[] attributeProgress;
	/// <summary>
	/// Sparse offsets per attribute, replaced wholesale by LoadMorphFile, LoadExpressionDef or
	/// LoadMorphFileBinary.
	/// </summary>
	private BlendShape[] _blendShapes;
	private AnimationDef[] _animations;
	/// <summary>
	/// The renderer's shared mesh itself, so each write to it changes what every user of that mesh
	/// renders.
	/// </summary>
	public Mesh _workingMesh;
	/// <summary>
	/// Base eye centres; SetMorphValue adds the horizontal and vertical offsets below to them and
	/// hands the sums to ReceiveMessages as rotation pivots.
	/// </summary>
	public Vector3 eyeBallLOri;
	public Vector3 eyeBallROri;
	public Vector3 eyeBallLOri_vert;
	public Vector3 eyeBallLOri_hori;
	public Vector3 eyeBallROri_vert;
	public Vector3 eyeBallROri_hori;
	/// <summary>
	/// Full-scale pivot shifts: SetMorphValue multiplies the matching one by the slider magnitude,
	/// so a magnitude of 1 moves the pivot by exactly this vector.
	/// </summary>
	public Vector3 eyeLMoveRange_upper;
	public Vector3 eyeLMoveRange_lower;
	public Vector3 eyeLMoveRange_narrow;
	public Vector3 eyeLMoveRange_wide;
	public Vector3 eyeRMoveRange_upper;
	public Vector3 eyeRMoveRange_lower;
	public Vector3 eyeRMoveRange_narrow;
	public Vector3 eyeRMoveRange_wide;
	/// <summary>
	/// Attribute name to slot index, stored as a string that every caller turns back into an int
	/// with int.Parse.
	/// </summary>
	public Dictionary<string, string> morphDict; 
	/// <summary>
	/// Animation description to index into _animations, also stored as a string.
	/// </summary>
	Dictionary<string, string> animDict; 
	/// <summary>
	/// A single vertex offset; originalIndex is relative to its part's start index, and SetMorph
	/// reads only position, leaving normal unused there.
	/// </summary>
	internal class BlendShapeVertex {
		public UInt16 originalIndex;
		public Vector3 position;
		public Vector3 normal;
	}
	
	internal class BlendShape {
		public BlendShapeVertex[] vertices;
	}

	/// <summary>
	/// Keyframes for one attribute; values holds one weight per frame of its animation.
	/// </summary>
	internal class AnimationAttrVal {
		public string attrName;
		public float[] values;
	}

	/// <summary>
	/// nAttr is the length of attrVal as LoadAnimationFile builds it, and frames the length of each
	/// values array.
	/// </summary>
	internal class AnimationDef {
		public string description;
		public int frames;
		public int nAttr;
		public AnimationAttrVal[] attrVal;
	};

	/// <summary>
	/// Creates both dictionaries; LoadMorphFile and LoadAnimationFile call Clear on them, so Start
	/// must have run first or those calls throw NullReferenceException.
	/// </summary>
	void Start () {

		morphDict = new Dictionary<string, string>();
		animDict = new Dictionary<string, string>();

		//眼球原始位置
		eyeBallLOri = new Vector3(-12.474852f, -13.758571f, 18.180891f);
		eyeBallROri = new Vector3(12.548361f, -13.758571f, 18.234371f);
		
		//眼球移动距离
		eyeBallLOri_vert = new Vector3(0.0f, 0.0f, 0.0f);
		eyeBallROri_vert = new Vector3(0.0f, 0.0f, 0.0f);
		eyeBallLOri_hori = new Vector3(0.0f, 0.0f, 0.0f);
		eyeBallROri_hori = new Vector3(0.0f, 0.0f, 0.0f);
		
		//眼球移动限位
		eyeLMoveRange_upper = new Vector3(0.0f, 0.0f, 3.20118f);
		eyeLMoveRange_lower = new Vector3(0.0f, 0.0f, -2.752328f);
		eyeLMoveRange_narrow = new Vector3(1.314032f, 0.0f, 0.0f);
		eyeLMoveRange_wide = new Vector3(-1.51554f, 0.0f, 0.0f);
		
		eyeRMoveRange_upper = new Vector3(0.0f, 0.0f, 3.20118f);
		eyeRMoveRange_lower = new Vector3(0.0f, 0.0f, -2.752328f);
		// Right-eye x limits carry the opposite sign of the left ones, so one eye_distance value
		// moves the two pivots in mirrored directions.
		eyeRMoveRange_narrow = new Vector3(-1.314f, 0.0f, 0.0f);
		eyeRMoveRange_wide = new Vector3(1.5156f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Filled by LoadExpressionDef; entry ii is the index that file's reference lists are matched
	/// against to give slot ii.
	/// </summary>
	private int[] idxOfU3dMain = new int[171];
    /// <summary>
    /// Used to turn fractions of a half turn into radians; pi / 18 is 10 degrees, pi / 12 is 15 and
    /// pi / 9 is 20.
    /// </summary>
    float pi = 3.1415925f;
  
    /// <summary>
    /// Set a morph value.
    /// </summary>
	public void SetMorphValue(string morphName, float fVal) {
		// Each signed slider drives a pair of one-sided attributes: a positive value sets the
		// first, a negative one sets the second to its magnitude, and zero clears both. Example:
		// cheek_width = -0.4 sets skin_cheek_sunken to 0.4 and leaves skin_cheek_raised as it was,
		// so going from +0.6 straight to -0.3 leaves both weights set until a zero comes in. A
		// name absent from morphDict throws KeyNotFoundException; an unknown morphName changes no
		// weight but still refreshes eye pivots and the mesh.
		switch (morphName) {
		case "cheek_width":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_cheek_raised"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_cheek_sunken"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_cheek_raised"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_cheek_sunken"])] = -fVal;
			}
			break;

		case "cheekbone_height":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_cheekbone_raised"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_cheekbone_sunken"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_cheekbone_raised"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_cheekbone_sunken"])] = -fVal;
			}
			break;
			
		case "chin_length":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_long"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_chin_short"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_long"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_chin_short"])] = -fVal;
			}
			break;

		case "chin_corner":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_chin_narrow"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_wide"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_chin_narrow"])] = -fVal;
			}
			break;
		
		case "chin_point":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_raised"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_chin_sunken"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_raised"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_chin_sunken"])] = -fVal;
			}
			break;
			
		case "chin_full":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_thick"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_chin_thin"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_chin_thick"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_chin_thin"])] = -fVal;
			}
			break;

		case "chin_width":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_chintip_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_chintip_narrow"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_chintip_wide"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_chintip_narrow"])] = -fVal;
			}
			break;

		// Besides the skin and eye shapes, this case shifts the vertical eye pivot so later eye
		// rotations turn about the moved eye. Example: fVal = -0.5 gives eyeBallLOri_vert = (0, 0,
		// -1.376164).
		case "eyebrow_eye":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_eye_upper"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeL_eye_upper"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeR_eye_upper"])] = fVal;
				
				attributeProgress[int.Parse(morphDict["skin_eye_lower"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeL_eye_lower"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeR_eye_lower"])] = fVal;
				
				eyeBallLOri_vert = eyeLMoveRange_upper * fVal;
				eyeBallROri_vert = eyeRMoveRange_upper * fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_eye_upper"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeL_eye_upper"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeR_eye_upper"])] = fVal;
				
				eyeBallLOri_vert = eyeLMoveRange_upper * fVal;
				eyeBallROri_vert = eyeRMoveRange_upper * fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_eye_lower"])] = -fVal;
				attributeProgress[int.Parse(morphDict["eyeL_eye_lower"])] = -fVal;
				attributeProgress[int.Parse(morphDict["eyeR_eye_lower"])] = -fVal;
				
				eyeBallLOri_vert = eyeLMoveRange_lower * -fVal;
				eyeBallROri_vert = eyeRMoveRange_lower * -fVal;
			}
			break;
		
		case "eyebrow_height":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_eyebrow_higher"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_eyebrow_lower"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_eyebrow_higher"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_eyebrow_lower"])] = -fVal;
			}
			break;
		
		case "eyebrow_lean":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_eyebrow_midhigh"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_eyebrow_sidehigh"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_eyebrow_midhigh"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_eyebrow_sidehigh"])] = -fVal;
			}
			break;
			
		case "forcehead_height":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_forehead_raised"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_forehead_sunken"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_forehead_raised"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_forehead_sunken"])] = -fVal;
			}
			break;
			
		case "mouth_upperlip":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_upperlip_thick"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_upperlip_thin"])] = -fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_upperlip_thick"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_upperlip_thin"])] = -fVal;
			}
			break;
			
		case "mouth_lowlip":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_lowerlip_thick"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_lowerlip_thin"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_lowerlip_thick"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_lowerlip_thin"])] = -fVal;
			}
			break;
			
		// Same pattern on the horizontal pivot. Example: fVal = 1 gives eyeBallLOri_hori =
		// (-1.51554, 0, 0) and eyeBallROri_hori = (1.5156, 0, 0).
		case "eye_distance":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_PD_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeL_PD_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeR_PD_wide"])] = fVal;
				
				attributeProgress[int.Parse(morphDict["skin_PD_narrow"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeL_PD_narrow"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeR_PD_narrow"])] = fVal;
				
				eyeBallLOri_hori = eyeLMoveRange_wide * fVal;
				eyeBallROri_hori = eyeRMoveRange_wide * fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_PD_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeL_PD_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["eyeR_PD_wide"])] = fVal;
				
				eyeBallLOri_hori = eyeLMoveRange_wide * fVal;
				eyeBallROri_hori = eyeRMoveRange_wide * fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_PD_narrow"])] = -fVal;
				attributeProgress[int.Parse(morphDict["eyeL_PD_narrow"])] = -fVal;
				attributeProgress[int.Parse(morphDict["eyeR_PD_narrow"])] = -fVal;
				
				eyeBallLOri_hori = eyeLMoveRange_narrow * -fVal;
				eyeBallROri_hori = eyeRMoveRange_narrow * -fVal;
			}
			break;
			
		case "nose_head":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_nosetip_upper"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_nosetip_lower"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_nosetip_upper"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_nosetip_lower"])] = -fVal;
			}
			break;
			
		case "nose_bridge":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_nosebridge_high"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_nosebridge_low"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_nosebridge_high"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_nosebridge_low"])] = -fVal;
			}
			break;
			
		case "nose_width":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_nosebridge_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_nosebridge_narrow"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_nosebridge_wide"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_nosebridge_narrow"])] = -fVal;
			}
			break;
			
		case "nose_size":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_nose_big"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_nose_small"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_nose_big"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_nose_small"])] = -fVal;
			}
			break;
			
		case "nose_height":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_nose_high"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_nose_low"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_nose_high"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_nose_low"])] = -fVal;
			}
			break;
			
		case "nose_base":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_nose_long"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_nose_short"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_nose_long"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_nose_short"])] = -fVal;
			}
			break;
			
		case "mouth_corner":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_mouthcorner_upper"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_mouthcorner_lower"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_mouthcorner_upper"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_mouthcorner_lower"])] = -fVal;
			}
			break;
			
		case "mouth_philtrum":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_mouth_upper"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_mouth_lower"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_mouth_upper"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_mouth_lower"])] = -fVal;
			}
			break;
			
		case "mouth_width":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_mouth_wide"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_mouth_narrow"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_mouth_wide"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_mouth_narrow"])] = -fVal;
			}
			break;
			
		case "mouth_height":
			if (fVal == 0) {
				attributeProgress[int.Parse(morphDict["skin_mouth_raised"])] = fVal;
				attributeProgress[int.Parse(morphDict["skin_mouth_sunken"])] = fVal;
			} else if (fVal > 0) {
				attributeProgress[int.Parse(morphDict["skin_mouth_raised"])] = fVal;
			} else {
				attributeProgress[int.Parse(morphDict["skin_mouth_sunken"])] = -fVal;
			}
			break;
			
		default:
			break;
		}
		// Looked up by name on each call; if no such object exists, the GetComponent call throws
		// NullReferenceException.
		GameObject receiveMasssgesObject = GameObject.Find("ReceiveMessages");
		ReceiveMessages receiveMesssgesScript = (ReceiveMessages)receiveMasssgesObject.GetComponent(typeof(ReceiveMessages));
		
		// The pivots are written before SetMorph, which reads eyeLOri and eyeROri back from
		// ReceiveMessages as rotation centres, so this order must hold.
		receiveMesssgesScript.eyeLOri = eyeBallLOri + eyeBallLOri_hori + eyeBallLOri_vert;
		receiveMesssgesScript.eyeROri = eyeBallROri + eyeBallROri_hori + eyeBallROri_vert;
		SetMorph();
	}
	
	/// <summary>
	/// Puts eye rotations at 0.5, which 2w-1 turns into no rotation, and zeroes teeth and the
	/// listed expression weights, then rebuilds the mesh. Shape sliders from SetMorphValue keep
	/// their weights, except skin_eyebrow_sidehigh and skin_eyebrow_midhigh, which eyebrow_lean
	/// also writes and which are cleared here.
	/// </summary>
	public void SetMorphParamsZero() {
		int nIdx = int.Parse(morphDict["eyeL_xAxisRotate_eyeMove"]);
		attributeProgress[nIdx] = 0.5f;
		nIdx = int.Parse(morphDict["eyeL_yAxisRotate_eyeMove"]);
		attributeProgress[nIdx] = 0.5f;
		nIdx = int.Parse(morphDict["eyeR_xAxisRotate_eyeMove"]);
		attributeProgress[nIdx] = 0.5f;
		nIdx = int.Parse(morphDict["eyeR_yAxisRotate_eyeMove"]);
		attributeProgress[nIdx] = 0.5f;
		nIdx = int.Parse(morphDict["teethUpper_xAxisRotate_teethMove"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["teethLower_xAxisRotate_teethMove"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_expression_disgust"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_expression_eyeclosed"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_expression_smile"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_expression_smileeyeclosed"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_expression_unhappy"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_eye_bigopen"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_mouth_bigopen"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_mouth_smallopen"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_philtrum_longer"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_mouth_kiss"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_eyebrowR_upper"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_eyebrowL_upper"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_eyebrow_sidehigh"]);
		attributeProgress[nIdx] = 0.0f;
		nIdx = int.Parse(morphDict["skin_eyebrow_midhigh"]);
		attributeProgress[nIdx] = 0.0f;


		SetMorph();
	}

    /// <summary>
    /// Plays a named animation at the given progress.
    /// </summary>
	public void SetAttributeProgress(string animName, float playProgress) {
		// Resetting first keeps weights from a previous animation that this one does not name from
		// lingering; the reset itself already calls SetMorph once.
		SetMorphParamsZero();

		// An unknown animName throws KeyNotFoundException, and an attrName missing from morphDict
		// throws inside the loop.
		int id = int.Parse(animDict[animName]);
		for (int j = 0; j < _animations[id].nAttr; j++) {
			int nIdx = int.Parse(morphDict[_animations[id].attrVal[j].attrName]);
			attributeProgress[nIdx] = _animations[id].attrVal[j].values[Mathf.Min((int)(_animations[id].frames * playProgress), _animations[id].frames - 1)];
		}

		SetMorph();
	}

	/// <summary>
	/// The source mesh is a copy of the renderer's shared mesh as it is now; the working mesh is the
	/// shared mesh itself.
	/// </summary>
	public void SetSmr(SkinnedMeshRenderer smrIn) {
		smr = smrIn;
		// A bare Mesh with only vertex and normal arrays is enough, because it serves only as the
		// data source for SetMorph.
		sourceMesh = new Mesh();
		sourceMesh.vertices = smr.sharedMesh.vertices;
		sourceMesh.normals = smr.sharedMesh.normals;
		_workingMesh = smr.sharedMesh;
	}

	void Awake() {
	}

	void BuildBlendShapes()
	{
	}

    /// <summary>
    /// For Morph Effect.
    /// </summary>
	public void SetMorph() {
		GameObject receiveMasssgesObject = GameObject.Find("ReceiveMessages");
		ReceiveMessages receiveMesssgesScript = (ReceiveMessages)receiveMasssgesObject.GetComponent(typeof(ReceiveMessages));
		
		// Mesh.vertices returns a fresh array, so the rebuild starts from the original shape each
		// call and depends only on the current weights.
		Vector3[] newVertices = sourceMesh.vertices;
		Vector3[] normalSource = sourceMesh.normals;

		// Assumes attributeProgress and _blendShapes have at least attributes.Length entries, as
		// LoadMorphFile guarantees.
		for (ushort i = 0; i < attributes.Length; i++) {
			// Weights near zero skip the attribute entirely, so an eye rotation weight of exactly
			// 0 leaves the eye unrotated rather than turning it by 2*0-1 = -1.
			if (!Mathf.Approximately(attributeProgress[i], 0.0f)) {
				int index = 0;
				// Example: "eyeL_xAxisRotate_eyeMove" splits into "eyeL", "xAxisRotate",
				// "eyeMove"; the first token picks the start index, and a prefix not listed leaves
				// index at 0.
				string[] obj = attributes[i].Split(new char[]{'_'});
				switch(obj[0]) {
				case "skin":
					index = receiveMesssgesScript.nSkinIdx;
					break;
					
				case "eyeL":
					index = receiveMesssgesScript.nEyeLIdx;
					break;
					
				case "eyeR":
					index = receiveMesssgesScript.nEyeRIdx;
					break;
					
				case "teethUpper":
					index = receiveMesssgesScript.nTeethUpperIdx;
					break;
				
				case "teethLower":
					index = receiveMesssgesScript.nTeethLowerIdx;
					break;
			
				case "sock":
					index = receiveMesssgesScript.nSockIdx;
					break;
			
				case "tongue":
					index = receiveMesssgesScript.nTongueIdx;
					break;
				default:
					break;
				}
				
				// Rotates 85 vertices from the part start about an x-parallel axis through the eye
				// pivot. Attributes run in slot order, so a rotation also turns offsets added by
				// lower slots, while shapes in higher slots are added after it unrotated.
				if (obj[0] == "eyeL" && obj[1] == "xAxisRotate") {
					for (ushort j = 0; j < 85; j++) {
						Vector3 vecTmp = newVertices[j + index];
						vecTmp.y = vecTmp.y - receiveMesssgesScript.eyeLOri.y;
						vecTmp.z = vecTmp.z - receiveMesssgesScript.eyeLOri.z;
						// Maps the weight to [-1, 1] with a wider range below: positive values
						// reach 10 degrees, negative 15. Example: weight 0.75 gives 0.5, so pitch
						// = 0.5 * pi / 18, about 0.0873 rad or 5 degrees.
						float fDegree = attributeProgress[i] * 2 - 1 ;
                        		float pitch;
						if (fDegree > 0) {
							pitch = fDegree * pi / (float)18;
						} else {
							pitch = fDegree * pi / (float)12;
						}
						// y is overwritten on the next line, so the z formula needs the saved
						// value.
						float oldY = vecTmp.y;
						vecTmp.y = (float)Math.Cos(pitch) * vecTmp.y + (float)Math.Sin(pitch) * vecTmp.z;
						vecTmp.z = -(float)Math.Sin(pitch) * oldY + (float)Math.Cos(pitch) * vecTmp.z;
						vecTmp.y = vecTmp.y + receiveMesssgesScript.eyeLOri.y;
						vecTmp.z = vecTmp.z + receiveMesssgesScript.eyeLOri.z;
						newVertices[j + index] = vecTmp;
					}
				} else if (obj[0] == "eyeL" && obj[1] == "yAxisRotate") {
					for (ushort j = 0; j < 85; j++) {
						Vector3 vecTmp = newVertices[j + index];
						vecTmp.x = vecTmp.x - receiveMesssgesScript.eyeLOri.x;
						vecTmp.y = vecTmp.y - receiveMesssgesScript.eyeLOri.y;
						float fDegree = attributeProgress[i] * 2 - 1;
						float yaw = fDegree * pi / (float)9;
						float oldX = vecTmp.x;
						vecTmp.x = (float)Math.Cos(yaw) * vecTmp.x + (float)Math.Sin(yaw) * vecTmp.y;
						vecTmp.y = -(float)Math.Sin(yaw) * oldX + (float)Math.Cos(yaw) * vecTmp.y;
						vecTmp.x = vecTmp.x + receiveMesssgesScript.eyeLOri.x;
						vecTmp.y = vecTmp.y + receiveMesssgesScript.eyeLOri.y;
						newVertices[j + index] = vecTmp;
					}
				} else if (obj[0] == "eyeR" && obj[1] == "xAxisRotate") {
					for (ushort j = 0; j < 85; j++) {
						Vector3 vecTmp = newVertices[j + index];
						vecTmp.y = vecTmp.y - receiveMesssgesScript.eyeROri.y;
						vecTmp.z = vecTmp.z - receiveMesssgesScript.eyeROri.z;
						float fDegree = attributeProgress[i] * 2 - 1 ;
						float pitch;
						if (fDegree > 0) {
							pitch = fDegree * pi / (float)18;
						} else {
							pitch = fDegree * pi / (float)12;
						}
						float oldY = vecTmp.y;
						vecTmp.y = (float)Math.Cos(pitch) * vecTmp.y + (float)Math.Sin(pitch) * vecTmp.z;
						vecTmp.z = -(float)Math.Sin(pitch) * oldY + (float)Math.Cos(pitch) * vecTmp.z;
						vecTmp.y = vecTmp.y + receiveMesssgesScript.eyeROri.y;
						vecTmp.z = vecTmp.z + receiveMesssgesScript.eyeROri.z;
						newVertices[j + index] = vecTmp;
					}
				} else if (obj[0] == "eyeR" && obj[1] == "yAxisRotate") {
					for (ushort j = 0; j < 85; j++) {
						Vector3 vecTmp = newVertices[j + index];
						vecTmp.x = vecTmp.x - receiveMesssgesScript.eyeROri.x;
						vecTmp.y = vecTmp.y - receiveMesssgesScript.eyeROri.y;
						float fDegree = attributeProgress[i] * 2 - 1;
						float yaw = fDegree * pi / (float)9;
						float oldX = vecTmp.x;
						vecTmp.x = (float)Math.Cos(yaw) * vecTmp.x + (float)Math.Sin(yaw) * vecTmp.y;
						vecTmp.y = -(float)Math.Sin(yaw) * oldX + (float)Math.Cos(yaw) * vecTmp.y;
						vecTmp.x = vecTmp.x + receiveMesssgesScript.eyeROri.x;
						vecTmp.y = vecTmp.y + receiveMesssgesScript.eyeROri.y;
						newVertices[j + index] = vecTmp;
					}
				} else if (obj[0] == "teethUpper" && obj[1] == "xAxisRotate") {
					for (ushort j = 0; j < 22; j++) {
						Vector3 vecTmp = newVertices[j + index];
						vecTmp.y = vecTmp.y - receiveMesssgesScript.teethUpperOri.y;
						vecTmp.z = vecTmp.z - receiveMesssgesScript.teethUpperOri.z;
						float fDegree = attributeProgress[i];
                        		float pitch = fDegree * pi / (float)18 ;
						float oldY = vecTmp.y;
						vecTmp.y = (float)Math.Cos(pitch) * vecTmp.y + (float)Math.Sin(pitch) * vecTmp.z;
						vecTmp.z = -(float)Math.Sin(pitch) * oldY + (float)Math.Cos(pitch) * vecTmp.z;
						vecTmp.y = vecTmp.y + receiveMesssgesScript.teethUpperOri.y;
						vecTmp.z = vecTmp.z + receiveMesssgesScript.teethUpperOri.z;
						newVertices[j + index] = vecTmp;
					}
					
				} else if (obj[0] == "teethLower" && obj[1] == "xAxisRotate") {
					for (ushort j = 0; j < 22; j++) {
						Vector3 vecTmp = newVertices[j + index];
						vecTmp.y = vecTmp.y - receiveMesssgesScript.teethLowerOri.y;
						vecTmp.z = vecTmp.z - receiveMesssgesScript.teethLowerOri.z;
						float fDegree = attributeProgress[i];
                        		float pitch = fDegree * pi / (float)18;
						float oldY = vecTmp.y;
						vecTmp.y = (float)Math.Cos(pitch) * vecTmp.y + (float)Math.Sin(pitch) * vecTmp.z;
						vecTmp.z = -(float)Math.Sin(pitch) * oldY + (float)Math.Cos(pitch) * vecTmp.z;
						vecTmp.y = vecTmp.y + receiveMesssgesScript.teethLowerOri.y;
						vecTmp.z = vecTmp.z + receiveMesssgesScript.teethLowerOri.z;
						newVertices[j + index] = vecTmp;
					}
				} else {
					BlendShape shape = _blendShapes[i];
					for (ushort j = 0; j < shape.vertices.Length; j++) {
	                    newVertices[shape.vertices[j].originalIndex + index] += shape.vertices[j].position * attributeProgress[i];
					
					}
				}
			}
		}

		// Normals are restored from the source unchanged, not recomputed for the new shape.
		_workingMesh.vertices = newVertices;
		_workingMesh.normals = normalSource;
	}

	/// <summary>
	/// Binary layout: a 16-bit vertex count, then six floats per vertex for position and normal.
	/// Positions are divided by 100 and normals kept. This writes the working mesh only, so the
	/// next SetMorph replaces it from sourceMesh. A missing file prints and returns.
	/// </summary>
	public void LoadVertexPositions(string filePath) {

		FileInfo file = new FileInfo(filePath);
		if (!file.Exists) {
			print ("Error");
			return;
		}
		var fileStream = new FileStream(filePath,
		                                FileMode.Open, FileAccess.Read);
		
		var binaryReader = new BinaryReader(fileStream);

		// Reading Int16 and casting to UInt16 keeps counts above 32767 as unsigned. The mesh
		// arrays must hold at least that many vertices.
		UInt16 nVertices = (UInt16)binaryReader.ReadInt16(); // Header byte 2
		Vector3[] vertices = _workingMesh.vertices;
		Vector3[] normals = _workingMesh.normals;
		for (int i = 0; i < nVertices; i++) {
			Vector3 vTmp;
			vTmp.x = binaryReader.ReadSingle();
			vTmp.x = vTmp.x / 100;
			vTmp.y = binaryReader.ReadSingle();
			vTmp.y = vTmp.y / 100;
			vTmp.z = binaryReader.ReadSingle();
			vTmp.z = vTmp.z / 100;

			vertices[i] = vTmp;
			
			Vector3 nTmp;
			nTmp.x = binaryReader.ReadSingle();
			nTmp.y = binaryReader.ReadSingle();
			nTmp.z = binaryReader.ReadSingle();

			normals[i] = nTmp;
		}
		_workingMesh.vertices = vertices;
		_workingMesh.normals = normals;
		
		binaryReader.Close();
		fileStream.Close();
		fileStream.Dispose();
	}

	/// <summary>
	/// Re-tints an image so its colour statistics centre on a default skin colour. The mean of a
	/// 10x10 pixel block at (0,0) becomes the reference, and each channel is remapped in two linear
	/// pieces about it.
	/// </summary>
	public void LoadTexturesColorNorm(string imagePath) {

		FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
		byte[] bytes = new byte[fs.Length];
    	fs.Read(bytes, 0, (int)fs.Length);
    	Texture2D texture = new Texture2D(1, 1);
   		texture.LoadImage(bytes);

		// 求平均颜色
		Color averageColr = new Color(0, 0, 0);
		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < 10; j++) {
				averageColr = averageColr + texture.GetPixel(i, j);
			}
		}
		averageColr = averageColr / (float)100;

		// Per-channel extremes over the whole image bound the linear remapping below.
		float maxR = 0;
		float minR = 1;
		float maxG = 0;
		float minG = 1;
		float maxB = 0;
		float minB = 1;
		Color pixelColr = new Color(0, 0, 0);
		for (int i = 0; i < texture.width; i++) {
			for (int j = 0; j < texture.height; j++) {
				pixelColr = texture.GetPixel(i, j);
				if (pixelColr.r > maxR) {
					maxR = pixelColr.r;
				}
				if (pixelColr.r < minR) {
					minR = pixelColr.r;
				}
				if (pixelColr.g > maxG) {
					maxG = pixelColr.g;
				}
				if (pixelColr.g < minG) {
					minG = pixelColr.g;
				}
				if (pixelColr.b > maxB) {
					maxB = pixelColr.b;
				}
				if (pixelColr.b < minB) {
					minB = pixelColr.b;
				}
			}
		}


		// 默认肤色
		Color colDefault = new Color(0.968627f, 0.862745f, 0.7490196f);
		for (int i = 0; i < texture.width; i++) {
			for (int j = 0; j < texture.height; j++) {
				pixelColr = texture.GetPixel(i, j);
				
				float color_r;
				if (pixelColr.r >= averageColr.r) {
					if (maxR > colDefault.r) {
						color_r = colDefault.r + (pixelColr.r - averageColr.r)/(maxR - averageColr.r)*(maxR - colDefault.r);
					} else {
						color_r = colDefault.r + (pixelColr.r - averageColr.r)/(maxR - averageColr.r)*(1 - colDefault.r);
					}
				} else {
					if (minR < colDefault.r) {
						color_r = colDefault.r - (averageColr.r - pixelColr.r)/(averageColr.r - minR)*(colDefault.r - minR);
					} else {
						color_r = colDefault.r - (averageColr.r - pixelColr.r)/(averageColr.r - minR)*(colDefault.r);
					}
				}

				float color_g;
				if (pixelColr.g >= averageColr.g) {
					if (maxG > colDefault.g) {
						color_g = colDefault.g + (pixelColr.g - averageColr.g)/(maxG - averageColr.g)*(maxG - colDefault.g);
					} else {
						color_g = colDefault.g + (pixelColr.g - averageColr.g)/(maxG - averageColr.g)*(1 - colDefault.g);
					}
				} else {
					if (minG < colDefault.g) {
						color_g = colDefault.g - (averageColr.g - pixelColr.g)/(averageColr.g - minG)*(colDefault.g - minG);
					} else {
						color_g = colDefault.g - (averageColr.g - pixelColr.g)/(averageColr.g - minG)*(colDefault.g);
					}
				}

				float color_b;
				if (pixelColr.b >= averageColr.b) {
					if (maxB > colDefault.b) {
						color_b = colDefault.b + (pixelColr.b - averageColr.b)/(maxB - averageColr.b)*(maxB - colDefault.b);
					} else {
						color_b = colDefault.b + (pixelColr.b - averageColr.b)/(maxB - averageColr.b)*(1 - colDefault.b);
					}
				} else {
					if (minB < colDefault.b) {
						color_b = colDefault.b - (averageColr.b - pixelColr.b)/(averageColr.b - minB)*(colDefault.b - minB);
					} else {
						color_b = colDefault.b - (averageColr.b - pixelColr.b)/(averageColr.b - minB)*(colDefault.b);
					}
				}

				Color colResult = new Color(color_r, color_g, color_b);
				texture.SetPixel(i, j, colResult);
			}
		}

		// Reading renderer.material gives this renderer its own material instance; Apply then
		// uploads the SetPixel changes to the texture assigned here.
		renderer.material.mainTexture = texture;
		texture.Apply();
		fs.Close();
		fs.Dispose();
	}

	/// <summary>
	/// Assigns the image as it is, with no colour remapping; LoadImage resizes the 1x1 placeholder
	/// to the image size.
	/// </summary>
	public void LoadTextures(string imagePath) {

		FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
	    byte[] bytes = new byte[fs.Length];
    	fs.Read(bytes, 0, (int)fs.Length);
    	Texture2D texture = new Texture2D(1, 1);
   		texture.LoadImage(bytes);

		renderer.material.mainTexture = texture;
		fs.Close();
        fs.Dispose();
	}
	
	/// <summary>
	/// Reads the same binary layout as LoadVertexPositions but with no /100 scaling, then loads
	/// "&lt;GameObject name&gt;Img.png" from the same folder. That image open has no existence
	/// check and throws if it is absent.
	/// </summary>
	public void LoadVertexTexture(string path, string fileName) {
		
		FileInfo file = new FileInfo(path + "//" + fileName);
		if (!file.Exists) {
			print ("Error");
			return;
		}
		var fileStream = new FileStream(path + "//" + fileName,
		                                FileMode.Open, FileAccess.Read);
		
		var binaryReader = new BinaryReader(fileStream);
		
		UInt16 nVertices = (UInt16)binaryReader.ReadInt16(); // Header byte 2
		
		Vector3[] vertices = _workingMesh.vertices;
		Vector3[] normals = _workingMesh.normals;
		for (int i = 0; i < nVertices; i++) {
			Vector3 vTmp;
			vTmp.x = binaryReader.ReadSingle();
			vTmp.y = binaryReader.ReadSingle();
			vTmp.z = binaryReader.ReadSingle();
			vertices[i] = vTmp;
			
			Vector3 nTmp;
			nTmp.x = binaryReader.ReadSingle();
			nTmp.y = binaryReader.ReadSingle();
			nTmp.z = binaryReader.ReadSingle();
			normals[i] = nTmp;
		}
		_workingMesh.vertices = vertices;
		_workingMesh.normals = normals;
		
		binaryReader.Close();   
		fileStream.Close();
		fileStream.Dispose();
		
		
		// 读取图片
		string imagePath = path + "//" + name + "Img.png";
		FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
       	Texture2D texture = new Texture2D(1, 1);
       	texture.LoadImage(bytes);
       	
        renderer.material.mainTexture = texture;
       	fs.Close();
	    fs.Dispose();
	}

	/// <summary>
	/// Text layout: a skipped header, 171 index lines, then five blocks, each a skipped line, a
	/// count, comma-separated reference indices, and after a skipped line each, comma-separated
	/// position and normal triples. It always builds exactly five shapes and leaves positions
	/// unscaled. A missing file prints, then OpenText throws.
	/// </summary>
	private void LoadExpressionDef(string path, string fileName) {
		
		FileInfo file = new FileInfo(path + "//" + fileName);
		if (!file.Exists) {
			print ("Error");
		}
		StreamReader sr = File.OpenText(path + "//" + fileName);

		string s = sr.ReadLine();
		for (ushort ii = 0; ii < 171; ii++) {
			s = sr.ReadLine();
			idxOfU3dMain[ii] = int.Parse(s);
		}
		
		_blendShapes = new BlendShape[5];
		
		for (int i = 0; i < 5; i++) {
			
			_blendShapes[i] = new BlendShape();
			s = sr.ReadLine();

			s = sr.ReadLine();
			int nVertices = int.Parse(s);
			List<BlendShapeVertex> vertices = new List<BlendShapeVertex>(nVertices);
			s = sr.ReadLine();
			string[] refIndexOri = s.Split(new char[]{','});

			s = sr.ReadLine();
			s = sr.ReadLine();
			string[] vertexOri = s.Split(new char[]{','});

			s = sr.ReadLine();
			s = sr.ReadLine();
			string[] normalOri = s.Split(new char[]{','});

			// Each slot ii collects every entry whose reference index equals idxOfU3dMain[ii] and
			// stores ii as originalIndex. Example: idxOfU3dMain[3] = 120 and refIndexOri[7] =
			// "120" give a vertex at slot 3 from floats 21..23.
			for (ushort ii = 0; ii < 171; ii++) {
				for (ushort jj = 0; jj < nVertices ; jj++) {
					if (idxOfU3dMain[ii] == int.Parse(refIndexOri[jj])) {
						BlendShapeVertex bsv = new BlendShapeVertex();
						bsv.originalIndex = ii;
						bsv.position.x = float.Parse(vertexOri[jj * 3]);
						bsv.position.y = float.Parse(vertexOri[jj * 3 + 1]);
						bsv.position.z = float.Parse(vertexOri[jj * 3 + 2]);
						bsv.normal.x = float.Parse(normalOri[jj * 3]);
						bsv.normal.y = float.Parse(normalOri[jj * 3 + 1]);
						bsv.normal.z = float.Parse(normalOri[jj * 3 + 2]);
						vertices.Add(bsv);
					}
				}
			}
			_blendShapes[i].vertices = vertices.ToArray();
		}
		
		sr.Close();
		sr.Dispose();
	}
	
	/// <summary>
	/// Reorders vertex and normal lines by an index file and mirrors x. The input holds a vertex
	/// count, a normal count, then as many vertex lines and normal lines as the normal count. Each
	/// line splits on single spaces with coordinates in tokens 1..3. Example: "v 1.5 2 3" is
	/// written as -1.5, 2, 3.
	/// </summary>
	private void Obj2U3dVerticesOrder(string path, string InObjFile, string InIndexOrderFile, string OutU3dFile) {
		
		FileInfo file = new FileInfo(path + "//" + InObjFile);
		if (!file.Exists) {
			print ("Error");
		}
		StreamReader sr = File.OpenText(path + "//" + InObjFile);
		int nVertices = int.Parse(sr.ReadLine());
		int nNormals = int.Parse(sr.ReadLine());
		string[] vertexOri = new string[nNormals];
		string[] normalOri = new string[nNormals];
		for (int i = 0; i < nNormals; i++) {
			vertexOri[i] = sr.ReadLine();
		}
		for (int i = 0; i < nNormals; i++) {
			normalOri[i] = sr.ReadLine();
		}
		sr.Close();
		sr.Dispose();

		FileInfo file1 = new FileInfo(path + "//" + InIndexOrderFile);
		if (!file1.Exists) {
			print ("Error");
		}
		StreamReader sr1 = File.OpenText(path + "//" + InIndexOrderFile);

		// Line i of the order file gives the source line for output vertex i, so it needs
		// nVertices lines, each under the normal count.
		string[] u3dFaceU3dPartsIdx = new string[nVertices];
		for (int i = 0; i < nVertices; i++) {
			u3dFaceU3dPartsIdx[i] = sr1.ReadLine();
		}
		sr1.Close();
		sr1.Dispose();
		StreamWriter sw;
		FileInfo file2 = new FileInfo(path + "//" + OutU3dFile);
		// An existing text output is appended to rather than replaced.
		if (!file2.Exists) {
			sw = file2.CreateText();
		} else {
			sw = file2.AppendText();
		}
		sw.WriteLine(1);
		sw.WriteLine(nVertices);
		for (int i = 0; i < nVertices; i++) {
			sw.WriteLine(i);
			string[] vertexSplit = vertexOri[int.Parse(u3dFaceU3dPartsIdx[i])].Split(new char[]{' '});
			float x = -float.Parse(vertexSplit[1]);
			sw.WriteLine(x.ToString());
			// Only x passes through float formatting; y and z are copied as the original strings.
			sw.WriteLine(vertexSplit[2]);
			sw.WriteLine(vertexSplit[3]);

			string[] normalSplit = normalOri[int.Parse(u3dFaceU3dPartsIdx[i])].Split(new char[]{' '});
			float xN = -float.Parse(normalSplit[1]);
			sw.WriteLine(xN.ToString());
			sw.WriteLine(normalSplit[2]);
			sw.WriteLine(normalSplit[3]);
		}
		sw.Close();
		sw.Dispose();
		
		// The binary copy begins with attributes.Length as Int32, so attributes must be loaded,
		// then the UInt16 count and, per vertex, a UInt16 index and six floats.
		var fileStream = new FileStream(path + "//Bin" + OutU3dFile, FileMode.Create, FileAccess.Write);
		var binaryWriter = new BinaryWriter(fileStream);
		binaryWriter.Write(attributes.Length);
		binaryWriter.Write((UInt16)nVertices);
		for (UInt16 i = 0; i < nVertices; i++) {
			binaryWriter.Write(i);
			
			string[] vertexSplit = vertexOri[int.Parse(u3dFaceU3dPartsIdx[i])].Split(new char[] {' '});
			float x = -float.Parse(vertexSplit[1]);
			float y = float.Parse(vertexSplit[2]);
			float z = float.Parse(vertexSplit[3]);
			binaryWriter.Write(x);
			binaryWriter.Write(y);
			binaryWriter.Write(z);
			
			string[] normalSplit = normalOri[int.Parse(u3dFaceU3dPartsIdx[i])].Split(new char[] {' '});
			float xN = -float.Parse(normalSplit[1]);
			float yN = float.Parse(normalSplit[2]);
			float zN = float.Parse(normalSplit[3]);
				
			binaryWriter.Write(xN);
			binaryWriter.Write(yN);
			binaryWriter.Write(zN);

		}
		binaryWriter.Close();   
		fileStream.Close();
		fileStream.Dispose();
	}

	/// <summary>
	/// Loads the binary vertex file named after this GameObject from the folder given in msg.
	/// </summary>
	private void message(string msg) {
		LoadVertexTexture(msg, "Bin" + name + "Obj2U3dOrder.txt");
	}
	
	/// <summary>
	/// Text layout: the attribute count, then per shape its vertex count and seven lines per vertex
	/// (index, position xyz, normal xyz). An existing file is appended to.
	/// </summary>
	private void CreateMorphFile(string path, string fileName) {

		StreamWriter sw;
		FileInfo file = new FileInfo(path + "//" + fileName);
		if (!file.Exists) {
			sw = file.CreateText();
		} else {
			sw = file.AppendText();
		}
		sw.WriteLine(attributes.Length);
		for (ushort i = 0; i < attributes.Length; i++) {
			BlendShape shape = _blendShapes[i];
			
			sw.WriteLine(shape.vertices.Length);
			
			for (ushort j = 0; j < shape.vertices.Length; j++) {
				sw.WriteLine((int)shape.vertices[j].originalIndex);
				sw.WriteLine(shape.vertices[j].position.x);
				sw.WriteLine(shape.vertices[j].position.y);
				sw.WriteLine(shape.vertices[j].position.z);
				sw.WriteLine(shape.vertices[j].normal.x);
				sw.WriteLine(shape.vertices[j].normal.y);
				sw.WriteLine(shape.vertices[j].normal.z);
			}
		}
		sw.Close();
		sw.Dispose();
	}
	
	/// <summary>
	/// Text layout: the attribute count, then per attribute its name, a vertex count and four lines
	/// per vertex (index, x, y, z). All names, weights and shapes are replaced, and every weight
	/// starts at 0. A missing file prints, then OpenText throws.
	/// </summary>
	public void LoadMorphFile(string path, string fileName) {
		
		FileInfo file = new FileInfo(path + "//" + fileName);
		if (!file.Exists) {
			print ("Error");
		}
		StreamReader sr = File.OpenText(path + "//" + fileName);
		
		string s = sr.ReadLine();
		int nAttr = int.Parse(s);
		attributes = new string[nAttr];
		attributeProgress = new float[nAttr];
		_blendShapes = new BlendShape[nAttr];
		morphDict.Clear();
		
		for (ushort i = 0; i < nAttr; i++) {
			_blendShapes[i] = new BlendShape();
			s = sr.ReadLine();
			
			attributes[i] = s;
			// morphDict stores the attribute slot as a string that callers parse back. It is
			// cleared above, as the attributes are, so a file loaded again reads anew; Add throws
			// only on a name repeated in the file.
			morphDict.Add(s, i.ToString());

			attributeProgress[i] = 0.0f;
			s = sr.ReadLine();
			
			// Int16.Parse throws on counts or indices above 32767; a negative index wraps to a
			// large ushort.
			UInt16 nVertex = (UInt16)(Int16.Parse(s));
			List<BlendShapeVertex> vertices = new List<BlendShapeVertex>((int)nVertex);
			for (ushort j = 0; j < nVertex; j++) {
				s = sr.ReadLine();
				BlendShapeVertex bsv = new BlendShapeVertex();
				
				bsv.originalIndex = (ushort)(Int16.Parse(s));

				s = sr.ReadLine();
				// Offsets are scaled by 0.4 at load, so "1.5" in the file becomes 0.6. float.Parse
				// follows the current culture's decimal separator.
				bsv.position.x = float.Parse(s) * 0.4f;
				s = sr.ReadLine();
				bsv.position.y = float.Parse(s) * 0.4f;
				s = sr.ReadLine();
				bsv.position.z = float.Parse(s) * 0.4f;
				vertices.Add(bsv);
			}
			_blendShapes[i].vertices = vertices.ToArray();
			
		}
		
		sr.Close();
		sr.Dispose();
	}
	
	/// <summary>
	/// Text layout: the animation count, then per animation its description, frame count and
	/// attribute count, and per attribute a name line followed by one value line per frame.
	/// Example: 3 frames and 2 attributes take 2 * (1 + 3) = 8 lines after the three header lines.
	/// A repeated description makes animDict.Add throw.
	/// </summary>
	public void LoadAnimationFile(string path, string fileName) {
		
		FileInfo file = new FileInfo(path + "//" + fileName);
		if (!file.Exists) {
			print ("Error");
		}
		StreamReader sr = File.OpenText(path + "//" + fileName);

		string s = sr.ReadLine();
		int nAnim = int.Parse(s);

		_animations = new AnimationDef[nAnim];
		animDict.Clear();
		for (int i = 0; i < nAnim; i++) {
			_animations[i] = new AnimationDef();
			s = sr.ReadLine();
			_animations[i].description = s;
			animDict.Add(s, i.ToString());
			
			s = sr.ReadLine();
			_animations[i].frames = int.Parse(s);
			
			s = sr.ReadLine();
			_animations[i].nAttr = int.Parse(s);
		
			List<AnimationAttrVal> avs = new List<AnimationAttrVal>(_animations[i].nAttr);
			for (int j = 0; j < _animations[i].nAttr; j++) {
				s = sr.ReadLine();
				AnimationAttrVal av = new AnimationAttrVal();
				av.attrName = s;
				
				av.values = new float[_animations[i].frames];
				for (int k = 0; k < _animations[i].frames; k++) {
					s = sr.ReadLine();
					av.values[k] = float.Parse(s);
				}
				avs.Add(av);
			}
			_animations[i].attrVal = avs.ToArray();
		}
		sr.Close();
		sr.Dispose();
	}
	
	/// <summary>
	/// Binary layout: Int32 shape count, then per shape a UInt16 vertex count and per vertex a
	/// UInt16 index plus six floats. FileMode.Create truncates any existing file.
	/// </summary>
	private void CreateMorphFileBinary(string path, string fileName) {

		var fileStream = new FileStream(path + "//" + fileName, FileMode.Create, FileAccess.Write);
		
		var binaryWriter = new BinaryWriter(fileStream);
		
		binaryWriter.Write(attributes.Length);
		for (ushort i = 0; i < attributes.Length; i++) {
			BlendShape shape = _blendShapes[i];
			
			binaryWriter.Write((UInt16)shape.vertices.Length);
			
			for (ushort j = 0; j < shape.vertices.Length; j++) {
				binaryWriter.Write(shape.vertices[j].originalIndex);
				binaryWriter.Write(shape.vertices[j].position.x);
				binaryWriter.Write(shape.vertices[j].position.y);
				binaryWriter.Write(shape.vertices[j].position.z);
				binaryWriter.Write(shape.vertices[j].normal.x);
				binaryWriter.Write(shape.vertices[j].normal.y);
				binaryWriter.Write(shape.vertices[j].normal.z);
			}
		}
		
		binaryWriter.Close();   
		fileStream.Close();
		fileStream.Dispose();		
	}
	
	/// <summary>
	/// Reads the layout CreateMorphFileBinary writes; the Int16 reads cast to UInt16 recover the
	/// written bits. Only _blendShapes is replaced, so the shape count must match the loaded
	/// attributes and weights before SetMorph runs, and offsets are not scaled by 0.4 here.
	/// </summary>
	private void LoadMorphFileBinary(string path, string fileName) {
		
		FileInfo file = new FileInfo(path + "//" + fileName);
		if (!file.Exists) {
			print ("Error");
		}
		var fileStream = new FileStream(path + "//" + fileName,
		                                FileMode.Open, FileAccess.Read);
		
		var binaryReader = new BinaryReader(fileStream);
		
		int nAttr = binaryReader.ReadInt32();
		
		_blendShapes = new BlendShape[nAttr];
		
		for (int i = 0; i < nAttr; i++) {
			_blendShapes[i] = new BlendShape();
			
			UInt16 nVertices = (UInt16)binaryReader.ReadInt16();
			List<BlendShapeVertex> vertices = new List<BlendShapeVertex>((int)nVertices);
			
			for (int j = 0; j < nVertices; j++) {
				BlendShapeVertex bsv = new BlendShapeVertex();
				bsv.originalIndex = (UInt16)binaryReader.ReadInt16();
				
				bsv.position.x = binaryReader.ReadSingle();
				bsv.position.y = binaryReader.ReadSingle();
				bsv.position.z = binaryReader.ReadSingle();
				
				bsv.normal.x = binaryReader.ReadSingle();
				bsv.normal.y = binaryReader.ReadSingle();
				bsv.normal.z = binaryReader.ReadSingle();
				vertices.Add(bsv);
			}
			_blendShapes[i].vertices = vertices.ToArray();
		}
		
		binaryReader.Close();   
		fileStream.Close();
		fileStream.Dispose();
	}
	
	/// <summary>
	/// For each vertex in the "VertexesAndNormals" file, writes the line number of the first
	/// "VAndNOri" entry whose x is its negation and whose y and z are equal under exact float
	/// comparison. Example: vertex (1.5, 2, 3) matches "v -1.5 2 3". A vertex with no match writes
	/// nothing, so later output lines shift.
	/// </summary>
	private void U3dMainIdxFindRefInObj(string filepath) {

		FileInfo file = new FileInfo(filepath + "//" + name + "VAndNOri.txt");
		if (!file.Exists) {
			print ("Error");
		}
		StreamReader sr = File.OpenText(filepath + "//" + name + "VAndNOri.txt");

		int n1 = int.Parse(sr.ReadLine());
		
		string[] objTmp = new string[n1];
		for (ushort i = 0; i < n1; i++) {
			objTmp[i] = sr.ReadLine();
		}
		sr.Close();
		sr.Dispose();

		FileInfo file1 = new FileInfo(filepath + "//" + name + "VertexesAndNormals.txt");
		if (!file1.Exists) {
			print ("Error");
		}
		StreamReader sr1 = File.OpenText(filepath + "//" + name + "VertexesAndNormals.txt");

		StreamWriter sw;
		FileInfo file2 = new FileInfo(filepath + "//" + name + "U3dMainIdx.txt");
		if (!file2.Exists) {
			sw = file2.CreateText();
		} else {
			sw = file2.AppendText();
		}
		
		string s = sr1.ReadLine();
		int nFace = int.Parse(s);
		// Per face, a vertex count and then seven lines per vertex: an index line, x, y, z, and
		// three normal lines that are read and dropped.
		for (ushort i = 0; i < nFace; i++) {
			s = sr1.ReadLine();
			ushort n3 = (ushort)(Int16.Parse(s));
			for (ushort j = 0; j < n3; j++) {
				s = sr1.ReadLine();
				float xV = float.Parse(sr1.ReadLine());
				float yV = float.Parse(sr1.ReadLine());
				float zV = float.Parse(sr1.ReadLine());
				
				for (ushort k = 0; k < n1; k++) {
					string[] objTmpSplit = objTmp[k].Split(new char[]{' '});
					if (-xV == float.Parse(objTmpSplit[1])
					    && yV == float.Parse(objTmpSplit[2])
					    && zV == float.Parse(objTmpSplit[3])) {
						sw.WriteLine(k);
						break;
					}
				}
				s = sr1.ReadLine();
				s = sr1.ReadLine();
				s = sr1.ReadLine();
			}
		}
		sr1.Close();
		sr1.Dispose();
		sw.Close();
		sw.Dispose();
	}
	
	/// <summary>
	/// The reverse lookup: for each "VAndNOri" entry, writes the position j of the first collected
	/// coordinate that matches it with x negated. The collected coordinates go into an array sized
	/// to the entry count, so the face file must hold exactly that many vertices in total.
	/// </summary>
	private void ObjMainIdxFindRefInU3d(string filepath) {

		FileInfo file = new FileInfo(filepath + "//" + name + "VAndNOri.txt");
		if (!file.Exists) {
			print ("Error");
		}
		StreamReader sr = File.OpenText(filepath + "//" + name + "VAndNOri.txt");

		int n1 = int.Parse(sr.ReadLine());
		
		string[] objTmp = new string[n1];
		for (ushort i = 0; i < n1; i++) {
			objTmp[i] = sr.ReadLine();
		}
		sr.Close();
		sr.Dispose();

		FileInfo file1 = new FileInfo(filepath + "//" + name + "VertexesAndNormals.txt");
		if (!file1.Exists) {
			print ("Error");
		}
		StreamReader sr1 = File.OpenText(filepath + "//" + name + "VertexesAndNormals.txt");

		StreamWriter sw;
		FileInfo file2 = new FileInfo(filepath + "//" + name + "ObjMainIdx.txt");
		if (!file2.Exists) {
			sw = file2.CreateText();
		} else {
			sw = file2.AppendText();
		}
		string s = sr1.ReadLine();
		int nFace = int.Parse(s);

		string[] coordinateTmp = new string[n1];
		int nCoord = 0;
		for (ushort i = 0; i < nFace; i++) {
			s = sr1.ReadLine();
			ushort n3 = (ushort)(Int16.Parse(s));
			for (ushort j = 0; j < n3; j++) {
				s = sr1.ReadLine();
				string xV = sr1.ReadLine();
				string yV = sr1.ReadLine();
				string zV = sr1.ReadLine();
				// The slots are filled in file order across all faces, so each face follows the
				// one before it.
				coordinateTmp[nCoord++] = xV + " " + yV + " " + zV;
				s = sr1.ReadLine();
				s = sr1.ReadLine();
				s = sr1.ReadLine();
			}
		}
		sr1.Close();
		sr1.Dispose();

		// Every comparison re-splits and re-parses both strings, so the work grows with the square
		// of the entry count.
		for (ushort i = 0; i < n1; i++) {
			string[] objTmpSplit = objTmp[i].Split(new char[]{' '});
			for (ushort j = 0; j < n1; j++) {
				string[] coordinateTmpSplit = coordinateTmp[j].Split(new char[]{' '});
				if (-float.Parse(coordinateTmpSplit[0]) == float.Parse(objTmpSplit[1])
				    && float.Parse(coordinateTmpSplit[1]) == float.Parse(objTmpSplit[2])
				    && float.Parse(coordinateTmpSplit[2]) == float.Parse(objTmpSplit[3])) {
					sw.WriteLine(j);
					break;
				}
			}
		}
		sw.Close();
		sw.Dispose();
	}
}

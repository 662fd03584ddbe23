/*
 * Drives a character model's animations by picking a clip name from the current scene, gender and
 * tool, then loading it either from Resources or from an asset bundle file under
 * ReceiveMessages.standbyPath. Every playback goes through StandbyAnimatorFilePlay, which first
 * stores the objects found by tag in CreateCloth.respawns for the loaders and for AnimatorForHave.
 * State lives in static fields shared by all instances: the cached Animation, the current clip
 * name and a call counter. Methods that check this state on each call, such as AnimatorForStandby,
 * ArAnimationEvent, AnimatorForHave and DelectCurrentToolModelEvent, use it to cycle idle clips,
 * cue sounds, drive morph targets and remove finished tool models.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace SolraTec
{
	public class AnimatorPlay : MonoBehaviour
	{
		AnimatorBusinessLogicBehaviour animBll = new AnimatorBusinessLogicBehaviour ();
		ObjectRotation objRoation = new ObjectRotation ();
		private EffectsBehaviour effBll = new EffectsBehaviour ();
		private LowLightSetBehaviour llBll = new LowLightSetBehaviour ();
		private MusicPlayer mPlay = new MusicPlayer ();

		/// <summary>
		/// Holds a clip name or, before ClothsAnimForName runs, a clothing category; AnimatorEvent
		/// plays it, and an empty value makes it play nothing.
		/// </summary>
		public static string clothsAnimatorName = string.Empty;
		/// <summary>
		/// Animation component of the current model, set by GetAnimatorComponent and at the end of
		/// ToolEvent; most methods skip their work while it is null.
		/// </summary>
		public static Animation animationObj;
		/// <summary>
		/// Counts AnimatorForStandby calls. The values 300, 900 and 1500 pick the dress clips, and
		/// AnimatorBreathEvent, AnimatorEvent and every named case of ArAnimationEvent reset it to
		/// 0.
		/// </summary>
		public static int animationCount = 0;
		/// <summary>
		/// Name of the clip last started; AnimatorForHave reads its progress and ArAnimationEvent
		/// switches on it, clearing it once that clip stops.
		/// </summary>
		public static string annimaitonNames = string.Empty;
		public static string oldannimaitonNames = string.Empty;
		public static float annimaitonTime = 0;
		/// <summary>
		/// Dress clip chosen by AnimatorForStandby on a threshold call; it is cleared right after
		/// playing, so later calls start nothing until the next threshold.
		/// </summary>
		public static string layeNameanitmort = string.Empty;
		/// <summary>
		/// Set when a tool clip is started, so DelectCurrentToolModelEvent destroys the tool model
		/// once its Animation stops.
		/// </summary>
		public static bool BolDelectCurrentToolModel = false;
		public static GameObject currentToolModel = null;
		public static Dictionary<string, AnimationClip> clipName = new Dictionary<string, AnimationClip> ();

		public void StandbyAnimatorFilePlay (bool bolPath, string anim_Anim_Name, string tagName, string wrapTypr, string path)
		{
			// The tagged objects are kept in a shared static so the loaders and AnimatorForHave
			// see the same targets; each call replaces the previous search result.
			CreateCloth.respawns = GameObject.FindGameObjectsWithTag (tagName);
			// true loads the clip from the asset bundle at path; false loads it from Resources by
			// name and ignores path.
			if (bolPath) {
				AnimatorAssetLoadObjEvent (anim_Anim_Name, CreateCloth.respawns, wrapTypr, path);
			} else {
				AnimatorResourceLoadObjEvent (anim_Anim_Name, CreateCloth.respawns, wrapTypr);
			}
		}

		public void AnimatorResourceLoadObjEvent (string anim_Anim_Name, GameObject[] respawns, string wrapTypr)
		{
			animBll.GetResourcesLoadAnimatorObject (anim_Anim_Name, wrapTypr, respawns);
		}

		public void AnimatorAssetLoadObjEvent (string anim_Anim_Name, GameObject[] respawns, string wrapTypr, string path)
		{
			// Looked up by object name on every call; that component does the asset bundle
			// loading.
			ReceiveMessages assets = GameObject.Find ("ReceiveMessages").GetComponent <ReceiveMessages> ();
			assets.AssetBundleLoadAnimationEvent (anim_Anim_Name, path, respawns, wrapTypr);
		}


		public void GetAnimatorComponent ()
		{
			// Keeps the previous animationObj when there is no model or the model has no Animation
			// component.
			if (CreateCloth.currentModle != null) {
				if (CreateCloth.currentModle.GetComponent<Animation> () != null) {
					animationObj = CreateCloth.currentModle.GetComponent<Animation> ();
				}
			}
		}

		public void AnimatorTposeEvent ()
		{
			if (CreateCloth.currentModle != null) {
				string anim_Anim_Name = string.Empty;
				// Any model name other than Female gets the male clip; the T-pose clip comes from
				// Resources and plays once.
				if (CreateCloth.currentModle.name == "Female") {
					anim_Anim_Name = "Girl_Anim_Standby_Tpose";
				} else {
					anim_Anim_Name = "Man_Anim_Standby_Tpose";
				}
				string wrapTypr = "Once";
				StandbyAnimatorFilePlay (false, anim_Anim_Name, "Finish", wrapTypr, string.Empty);
			}
		}

		public void AnimatorBreathEvent ()
		{
			// Breathing starts only when nothing is playing, so it never cuts off a running clip;
			// the counter restarts at 0 for the standby cycle.
			if (CreateCloth.currentModle != null && animationObj != null && !animationObj.isPlaying) {
				animationCount = 0;
				string anim_Anim_Name = string.Empty;
				if (CreateCloth.currentModle.name == "Female") {
					anim_Anim_Name = "Girl_Anim_Standby_Breath";
				} else {
					anim_Anim_Name = "Man_Anim_Standby_Breath";
				}
				string wrapTypr = "Loop";
				string path = ReceiveMessages.standbyPath + anim_Anim_Name + ".unity3d";
				StandbyAnimatorFilePlay (true, anim_Anim_Name, "Finish", wrapTypr, path);
				annimaitonNames = anim_Anim_Name;
			}
		}

		public void AnimatorForStandby ()
		{
			if (CreateCloth.currentModle != null) {
				// The counter rises on every call that has a model, even before animationObj is
				// set.
				animationCount++;
				if (animationObj != null) {
					if (!animationObj.isPlaying) {
						// While the model is idle this restarts breathing and resets the counter,
						// so the counter climbs only while a clip keeps playing.
						AnimatorBreathEvent ();
						if (oldannimaitonNames == annimaitonNames) {
							annimaitonNames = string.Empty;
						}
					}

					// Example: 300 counted calls start the coat clip, 900 the pants clip, 1500 the
					// shoes clip, and the counter then returns to 0 so the cycle repeats.
					if (CreateCloth.currentModle.name == "Female") {
						if (animationCount == 300) {
							layeNameanitmort = "Girl_Anim_Dress_Coat";
						}
						if (animationCount == 900) {
							layeNameanitmort = "Girl_Anim_Dress_Pants";
						}
						if (animationCount == 1500) {
							layeNameanitmort = "Girl_Anim_Dress_Shoes";
							animationCount = 0;
						}
					} else {
						if (animationCount == 300) {
							layeNameanitmort = "Man_Anim_Dress_Coat";
						}
						if (animationCount == 900) {
							layeNameanitmort = "Man_Anim_Dress_Pants";
						}
						if (animationCount == 1500) {
							layeNameanitmort = "Man_Anim_Dress_Shoes";
							animationCount = 0;
						}
					}
					if (layeNameanitmort != string.Empty) {
						string wrapTypr = "Once";
						string path = ReceiveMessages.standbyPath + layeNameanitmort + ".unity3d";
						StandbyAnimatorFilePlay (true, layeNameanitmort, "Finish", wrapTypr, path);
						annimaitonNames = layeNameanitmort;
						layeNameanitmort = string.Empty;
					}
				}
			}
		}

		public void AnimatorEvent ()
		{
			string anim_Name = clothsAnimatorName;
			string wrapTypr = string.Empty;
			// The clip name, counter and model-animation flag are reset even when anim_Name is
			// empty and nothing is played.
			annimaitonNames = string.Empty;
			animationCount = 0;
			GetMessages.isHaveModelAnniamtion = true;
			bool bolPath = false;
			string path = ReceiveMessages.standbyPath + anim_Name + ".unity3d";
			if (anim_Name != string.Empty) {
				wrapTypr = "Once";
				switch (SceneSwitchingS.changeSceneName) {
				// The face and cloth scenes differ only in which of the two standby flags they
				// set.
				case "class_face":
					GetMessages.bolStandby = false;
					GetMessages.bolBreath = true;
					// The two T-pose clips load from Resources and are not recorded as the current
					// clip; any other name loads from its bundle, e.g. Girl_Anim_Dress_Coat from
					// standbyPath + "Girl_Anim_Dress_Coat.unity3d".
					if (anim_Name != "Girl_Anim_Standby_Tpose" && anim_Name != "Man_Anim_Standby_Tpose") {
						bolPath = true;
					}
					StandbyAnimatorFilePlay (bolPath, anim_Name, "Finish", wrapTypr, path);
					if (anim_Name != "Girl_Anim_Standby_Tpose" && anim_Name != "Man_Anim_Standby_Tpose") {
						annimaitonNames = anim_Name;
					}
					break;
				case "class_cloth":
					GetMessages.bolStandby = true;
					GetMessages.bolBreath = false;
					if (anim_Name != "Girl_Anim_Standby_Tpose" && anim_Name != "Man_Anim_Standby_Tpose") {
						bolPath = true;
					}
					StandbyAnimatorFilePlay (bolPath, anim_Name, "Finish", wrapTypr, path);
					if (anim_Name != "Girl_Anim_Standby_Tpose" && anim_Name != "Man_Anim_Standby_Tpose") {
						annimaitonNames = anim_Name;
					}
					break;
				case "class_ar":
					ArSceneAnimEvent ();
					break;
				default:
					break;
				}
			}
		}

		public void ArSceneAnimEvent ()
		{
			string anim_Name = string.Empty;
			// Maps the tracked object's code and CreateCloth.objSex to a tool name; any objSex
			// other than Female takes the male branch, and 004 yields the same name for both.
			if (Vuforia.DefaultTrackableEventHandler.objName == "001") {
				if (CreateCloth.objSex == "Female") {
					anim_Name = "jingling";
				} else {
					anim_Name = "caoren";
				}
			} else if (Vuforia.DefaultTrackableEventHandler.objName == "003") {
				anim_Name = "jiangshi";
			} else if (Vuforia.DefaultTrackableEventHandler.objName == "002") {
				if (CreateCloth.objSex == "Female") {
					anim_Name = "wicthsaoba";
				} else {
					anim_Name = "jindouyun";
				}
			} else if (Vuforia.DefaultTrackableEventHandler.objName == "004") {
				if (CreateCloth.objSex == "Female") {
					anim_Name = "yuanditiao";
				} else {
					anim_Name = "yuanditiao";
				}
			} else if (Vuforia.DefaultTrackableEventHandler.objName == "005") {
				if (CreateCloth.objSex == "Female") {
					anim_Name = "shuibingyue";
				} else {
					anim_Name = "shoulijian";
				}
			} else {
				if (CreateCloth.objSex == "Female") {
					anim_Name = "jingling";
				} else {
					anim_Name = "caoren";
				}
				Vuforia.DefaultTrackableEventHandler.isFirstRunning = false;
			}
			// false makes ToolEvent load its clips from Resources.
			ToolEvent (anim_Name, false);
		}

		public void ToolEvent (string strtoolName, bool bolPath)
		{
			string wrapTypr = "Once";
			// The flags change before the guard, so they are set even when no tool is played.
			GetMessages.isHaveModelAnniamtion = true;
			GetMessages.bolStandby = false;
			GetMessages.bolBreath = false;
			// The literal text "null" counts as a missing name.
			if (!string.IsNullOrEmpty (strtoolName) && strtoolName != "null" && CreateCloth.currentModle != null) {
				// The model is first sent to T-pose, and the previous tool model is destroyed
				// before a new one is created.
				AnimatorTposeEvent ();
				//删除上个工具
				if (currentToolModel != null) {
					Destroy (currentToolModel);
				}
				string toolPrefabName = string.Empty;
				// Only these five names have a tool prefab; others, such as jiangshi or
				// yuanditiao, get only the effect and the model clip.
				switch (strtoolName) {
				case "xiangjiaopi":
					toolPrefabName = "Tool_" + strtoolName;
					break;
				case "jingling":
					toolPrefabName = "Tool_" + strtoolName;
					break;
				case "jindouyun":
					toolPrefabName = "Tool_" + strtoolName;
					break;
				case "wicthsaoba":
					toolPrefabName = "Tool_" + strtoolName;
					break;
				case "shoulijian":
					toolPrefabName = "Tool_" + strtoolName;
					break;
				default:
					break;
				}
				//播放动画特效
				effBll.EffectsEvent (strtoolName);

				string animatorName = string.Empty;
				currentToolModel = null;
				if (toolPrefabName != string.Empty) {
					// The created tool is found by the prefab name, so the layer changes and later
					// removal apply only if an active object has exactly that name.
					llBll.CreatePrefabModel (toolPrefabName, "Prefab");
					currentToolModel = GameObject.Find (toolPrefabName);
					//设置特效层为Toll
					if (currentToolModel != null) {
						// Every transform under the tool, the root included, is on layer 9 while
						// the tool clip starts and goes back to layer 0 afterwards.
						Transform[] toolWeapon = currentToolModel.GetComponentsInChildren <Transform> ();
						foreach (Transform childT in toolWeapon) {
							childT.gameObject.layer = 9;
						}
					} 
					animatorName = "Tool_Anim_" + strtoolName;
					//播放1D模型工具动作
					StandbyAnimatorFilePlay (bolPath, animatorName, "Tool", wrapTypr, ReceiveMessages.standbyPath);
					if (currentToolModel != null) {
						Transform[] toolWeapon = currentToolModel.GetComponentsInChildren <Transform> ();
						foreach (Transform childT in toolWeapon) {
							childT.gameObject.layer = 0;
						}
					} 
					BolDelectCurrentToolModel = true;
				}
				// The clip name uses the model's own name, e.g. Female with jingling gives
				// Female_Anim_jingling, one of the names ArAnimationEvent watches.
				animatorName = CreateCloth.currentModle.name + "_Anim_" + strtoolName;
				StandbyAnimatorFilePlay (bolPath, animatorName, "Finish", wrapTypr, ReceiveMessages.standbyPath);
				if (animatorName != string.Empty) {
					annimaitonNames = animatorName;
				}
				// Refreshed because the model clip was just started; ArAnimationEvent and
				// AnimatorForHave read it.
				animationObj = CreateCloth.currentModle.GetComponent<Animation> ();
			}
		}

		public void ClothsAnimForName (string objSex)
		{
			// Turns a category in any letter case into a gendered clip name in place; suit reuses
			// the coat clip, eyeglasses the hair clip, and unknown categories leave an empty name,
			// so AnimatorEvent plays nothing.
			switch (clothsAnimatorName.ToLower ().ToString ()) {
			case "all":
				if (objSex == "Female") {
					clothsAnimatorName = "Girl_Anim_Standby_Tpose";
				} else {
					clothsAnimatorName = "Man_Anim_Standby_Tpose";
				}
				break;
			case "coat":
				if (objSex == "Female") {
					clothsAnimatorName = "Girl_Anim_Dress_Coat";
				} else {
					clothsAnimatorName = "Man_Anim_Dress_Coat";
				}
				break;
			case "trousers":
				if (objSex == "Female") {
					clothsAnimatorName = "Girl_Anim_Dress_Pants";
				} else {
					clothsAnimatorName = "Man_Anim_Dress_Pants";
				}
				
				break;
			case "shoe":
				if (objSex == "Female") {
					clothsAnimatorName = "Girl_Anim_Dress_Shoes";
				} else {
					clothsAnimatorName = "Man_Anim_Dress_Shoes";
				}
				break;
			case "suit":
				if (objSex == "Female") {
					clothsAnimatorName = "Girl_Anim_Dress_Coat";
				} else {
					clothsAnimatorName = "Man_Anim_Dress_Coat";
				}
				break;
			case "hairstyle":
				if (objSex == "Female") {
					clothsAnimatorName = "Girl_Anim_Dress_Hair";
				} else {
					clothsAnimatorName = "Man_Anim_Dress_Hair";
				}
				break;
			case "eyeglasses":
				if (objSex == "Female") {
					clothsAnimatorName = "Girl_Anim_Dress_Hair";
				} else {
					clothsAnimatorName = "Man_Anim_Dress_Hair";
				}
				break;
			default:
				clothsAnimatorName = string.Empty;
				break;
			}
		}

		public void AnimationPoseActivePlay (string paths, string[] postion)
		{
			GetMessages.bolStandby = false;
			GetMessages.bolBreath = false;
			//摄像头拉回原点
			float position_X = float.Parse (postion [0].ToString (), System.Globalization.CultureInfo.InvariantCulture);
			float position_Y = float.Parse (postion [1].ToString (), System.Globalization.CultureInfo.InvariantCulture);
			float position_Z = float.Parse (postion [2].ToString (), System.Globalization.CultureInfo.InvariantCulture);
			//	摄像头切换到正面
			objRoation.Rotation (Loading.GoModel);
			// The given position is used only when the main camera sits exactly at (0, 9, 22);
			// otherwise it keeps its place, e.g. a camera at (0, 9, 20) stays at (0, 9, 20).
			if (Camera.main.transform.position.z != 22 || (Camera.main.transform.position.x != 0 || Camera.main.transform.position.y != 9)) {
				position_X = Camera.main.transform.position.x;
				position_Y = Camera.main.transform.position.y;
				position_Z = Camera.main.transform.position.z;
			}
			GameObject.Find ("Main Camera").transform.position = new Vector3 (position_X, position_Y, position_Z);
			// The clip name is the file name up to its first dot, e.g. poses/Pose_Wave.unity3d
			// gives Pose_Wave; the full path stays the bundle location.
			string[] animPaths = System.IO.Path.GetFileName (paths).Split ('.');
			string animatorName = animPaths [0].ToString ();
			StandbyAnimatorFilePlay (true, animatorName, "Finish", "Once", paths);
		}

		public void AnimatorForHave (MorphTargets Ms)
		{			
			// Runs only while isHaveModelAnniamtion is true; the morph parameters are zeroed
			// before the clip progress is applied.
			if (CreateCloth.currentModle != null && animationObj != null && GetMessages.isHaveModelAnniamtion) {
				Ms.SetMorphParamsZero ();
				if (!string.IsNullOrEmpty (annimaitonNames) && annimaitonNames != null) {
					// Uses the targets from the latest StandbyAnimatorFilePlay call and applies
					// progress only for an object named B_head or G_head among them.
					for (int k = 0; k < CreateCloth.respawns.Length; k++) {
						GameObject respawn = CreateCloth.respawns [k].gameObject;
						if (respawn != null) {
							if (respawn.name == "B_head" || respawn.name == "G_head") {
								if (animationObj.IsPlaying (annimaitonNames)) {
									annimaitonTime = animationObj [annimaitonNames].normalizedTime;
									// Keeps the fractional part of normalizedTime, e.g. 2.4 after
									// two loops becomes 0.4, so progress stays between 0 and 1.
									annimaitonTime -= Mathf.Floor (annimaitonTime);
									Ms.SetAttributeProgress (annimaitonNames, annimaitonTime);
								}
							}
						}
					}
				}
			}
		}

		public bool AnimFornormalizedTimeEvent (Animation animationObj, string animNames, string fint)
		{
			bool bolAnnim = false;
			// Compares the progress rounded to one decimal as text, e.g. 0.34 gives "0.3", so fint
			// must use the same "0.0" form.
			float fTime = animationObj [animNames].normalizedTime;
			if (fTime.ToString ("0.0", System.Globalization.CultureInfo.InvariantCulture) == fint) {
				bolAnnim = true;
			}
			return bolAnnim;
		}

		public void DelectCurrentToolModelEvent ()
		{
			// Waits until the tool's own clip stops; a tool with no Animation component is never
			// removed here.
			if (BolDelectCurrentToolModel && currentToolModel != null) {
				Animation toolAnim = currentToolModel.GetComponent<Animation> ();
				if (toolAnim != null && !toolAnim.isPlaying) {
					Destroy (currentToolModel);
					BolDelectCurrentToolModel = false;
				}
			}
		}

		public void ArAnimationEvent ()
		{
			if (CreateCloth.currentModle != null && animationObj != null) {
				// Each named case clears annimaitonNames once its clip stops, so a later call
				// falls through to the default case.
				switch (annimaitonNames) {
				case "Female_Anim_xiangjiaopi":
					if (animationObj.IsPlaying ("Female_Anim_xiangjiaopi")) {
						// Sound cues fire when the clip's progress rounds to the given tenth.
						if (AnimFornormalizedTimeEvent (animationObj, "Female_Anim_xiangjiaopi", "0.3")) {
							mPlay.MusicARforAnim ("xiangjiaopi");
						}
					} else {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Male_Anim_xiangjiaopi":
					if (animationObj.IsPlaying ("Male_Anim_xiangjiaopi")) {
						if (AnimFornormalizedTimeEvent (animationObj, "Male_Anim_xiangjiaopi", "0.3")) {
							mPlay.MusicARforAnim ("xiangjiaopi");
						}
					} else {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Female_Anim_fangpi":
					if (animationObj.IsPlaying ("Female_Anim_fangpi")) {
						if (AnimFornormalizedTimeEvent (animationObj, "Female_Anim_fangpi", "0.0")) {
							mPlay.MusicARforAnim ("fangpi");
						}
					} else {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Male_Anim_fangpi":
					if (animationObj.IsPlaying ("Male_Anim_fangpi")) {
						if (AnimFornormalizedTimeEvent (animationObj, "Male_Anim_fangpi", "0.0")) {
							mPlay.MusicARforAnim ("fangpi");
						}
					} else {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Female_Anim_bazhang":
					if (animationObj.IsPlaying ("Female_Anim_bazhang")) {
						if (AnimFornormalizedTimeEvent (animationObj, "Female_Anim_bazhang", "0.1")) {
							mPlay.MusicARforAnim ("bazhang");
						}
						if (AnimFornormalizedTimeEvent (animationObj, "Female_Anim_bazhang", "0.3")) {
							mPlay.MusicARforAnim ("TouYun");
						}
					} else {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Male_Anim_bazhang":
					if (animationObj.IsPlaying ("Male_Anim_bazhang")) {
						if (AnimFornormalizedTimeEvent (animationObj, "Male_Anim_bazhang", "0.1")) {
							mPlay.MusicARforAnim ("bazhang");
						}
						if (AnimFornormalizedTimeEvent (animationObj, "Male_Anim_bazhang", "0.3")) {
							mPlay.MusicARforAnim ("TouYun");
						}
					} else {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Female_Touch_yundao":
					if (!animationObj.IsPlaying ("Female_Touch_yundao")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Male_Touch_yundao":
					if (!animationObj.IsPlaying ("Male_Touch_yundao")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Female_Touch_touyun":
					if (!animationObj.IsPlaying ("Female_Touch_touyun")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Male_Touch_touyun":
					if (!animationObj.IsPlaying ("Male_Touch_touyun")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = true;
					break;
				case "Female_Anim_jingling":
					if (!animationObj.IsPlaying ("Female_Anim_jingling")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					// Tool clips turn off isHaveModelAnniamtion, which stops AnimatorForHave from
					// driving morph targets while they run.
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Female_Anim_jiangshi":
					if (!animationObj.IsPlaying ("Female_Anim_jiangshi")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Female_Anim_wicthsaoba":
					if (!animationObj.IsPlaying ("Female_Anim_wicthsaoba")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Male_Anim_caoren":
					if (!animationObj.IsPlaying ("Male_Anim_caoren")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Male_Anim_jiangshi":
					if (!animationObj.IsPlaying ("Male_Anim_jiangshi")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Male_Anim_jindouyun":
					if (!animationObj.IsPlaying ("Male_Anim_jindouyun")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Female_Anim_shuibingyue":
					if (!animationObj.IsPlaying ("Female_Anim_shuibingyue")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Male_Anim_shoulijian":
					if (!animationObj.IsPlaying ("Male_Anim_shoulijian")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Female_Anim_yuanditiao":
					if (!animationObj.IsPlaying ("Female_Anim_yuanditiao")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				case "Male_Anim_yuanditiao":
					if (!animationObj.IsPlaying ("Male_Anim_yuanditiao")) {
						annimaitonNames = string.Empty;
					}
					animationCount = 0;
					GetMessages.isHaveModelAnniamtion = false;
					break;
				default:
					// With no watched clip, standby is turned back on, and the object rotates
					// unless isFirstRunning is still set.
					GetMessages.bolStandby = true;
					GetMessages.isHaveModelAnniamtion = true;
					if (!Vuforia.DefaultTrackableEventHandler.isFirstRunning) {
						ObjectRotation.RotaionObject (SceneSwitchingS.changeSceneName);
					}
					break;
				}
			}
		}
	}
}

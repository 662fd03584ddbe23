using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SolraTec
{
    public abstract class AnimatorAbstractBehaviour : MonoBehaviour ,IAnimatorBehaviour
    {
        /// <summary>
        /// Does nothing if either argument is null. It reuses an existing Animation component or
        /// adds one.
        /// </summary>
        public void AddAnimatorObjectForGameModel(AnimationClip newClip, GameObject modelObj,string wrapTypr)
        {
            try
            {
                if(modelObj != null && newClip != null)
                {
					Animation modelObjAnim=null;

					if (modelObj.GetComponent<Animation> () == null) {
						modelObjAnim = modelObj.AddComponent<Animation> ();
					} else {
                        modelObjAnim = modelObj.GetComponent<Animation>();

                    }
					
                    modelObjAnim.clip = newClip;

					// Registers the clip under its own name, so that CrossFade can find it by that
					// name.
					modelObjAnim.AddClip (modelObjAnim.clip, newClip.name);

					// Any wrap type other than "Loop" or "Once" leaves the clip assigned but does
					// not start it.
					switch (wrapTypr) {

					case "Loop":
						// Stops whatever is playing before the wrap mode is set and the new clip
						// is cross-faded in.
						modelObj.animation.Stop ();
						modelObjAnim.wrapMode = WrapMode.Loop;
						modelObjAnim.CrossFade (newClip.name);
                        break;
					case "Once":
						modelObj.animation.Stop ();
						modelObjAnim.wrapMode = WrapMode.Once;
						modelObjAnim.CrossFade (newClip.name);
                        break;

					default:
						break;
					}
                    
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log("log.AddAnimatorObjectForGameModel ERROR=" + ex.Message);
            }
        }

        //array
        public void AddAnimatorObjectForArrayGameModel(AnimationClip newClip, GameObject[] respawns, string wrapTypr)
        {
            try
            {
                // A null element throws on the line below. The catch then ends the loop, so the
                // remaining objects are skipped.
                if(respawns.Length >0)
                {
                    for(int i= 0 ; i <respawns.Length ;i++)
                    {
                       
						GameObject _respawnsObj=respawns[i].gameObject;
						AddAnimatorObjectForGameModel(newClip,_respawnsObj,wrapTypr);

                    }
                  
                }
             
            }
            catch (System.Exception ex)
            {

                Debug.Log("log.AddAnimatorObjectForArrayGameModel ERROR=" + ex.Message);


            }
        }

  
       /// <summary>
       /// Loads from Resources/Animation/&lt;name&gt; only when that name is not already cached.
       /// </summary>
       public void GetResourcesLoadAnimatorObject(string anim_Standby_Name,string wrapTypr, GameObject[] respawns)
        {
            AnimationClip newClip=null;

            try
            {

				if (!AnimatorPlay.clipName.ContainsKey (anim_Standby_Name)) {
					newClip = Resources.Load ("Animation/" + anim_Standby_Name, typeof(AnimationClip)) as AnimationClip;
				} else {
					newClip = AnimatorPlay.clipName[anim_Standby_Name];
				}

                if (newClip != null)
                {
					// Replaces any cached entry for this name with the clip just found.
					AnimatorPlay.clipName.Remove (anim_Standby_Name);
					AnimatorPlay.clipName.Add(anim_Standby_Name, newClip);

                    AddAnimatorObjectForArrayGameModel (newClip, respawns, wrapTypr);
                }

            }
            catch (System.Exception ex)
            {

                Debug.Log("log.GetResourcesLoadAnimatorObject ERROR=" + ex.Message);
            }

        }

        public IEnumerator GetAssetBundleLoadAnimatorObject(string anim_Standby_Name,string gbPath, string wrapTypr, GameObject[] respawns)
        {
            // Skips all work when the path is null, empty or the literal text "null".
            if (!string.IsNullOrEmpty(gbPath) && gbPath != "null")
            {
                AnimationClip newClip = null;

				if (!AnimatorPlay.clipName.ContainsKey (anim_Standby_Name)) {
					
					using WWW bundle = new WWW(gbPath);
					// Waits until the download finishes. A download error ends the coroutine with
					// an exception instead of a log entry.
					yield return (bundle);
					if (bundle.error != null)
						throw new System.Exception("log.GetAssetBundleLoadAnimatorObject gbPath:" + gbPath + anim_Standby_Name + ".unity3d");
					newClip = bundle.assetBundle.Load (anim_Standby_Name, typeof(AnimationClip)) as AnimationClip;
					// Unload(false) releases the bundle but keeps the assets already loaded from
					// it, so newClip stays usable.
					bundle.assetBundle.Unload (false);
				} else {
					newClip = AnimatorPlay.clipName [anim_Standby_Name];
				}

                if (newClip != null)
                {
					AnimatorPlay.clipName.Remove (anim_Standby_Name);

					AnimatorPlay.clipName.Add(anim_Standby_Name, newClip);
                    AddAnimatorObjectForArrayGameModel(newClip, respawns, wrapTypr);
                }
            }
        }
   
    }
}

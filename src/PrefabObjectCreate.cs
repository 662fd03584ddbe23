/*
 * Loads animation clips from Resources by name, caches them, and plays them on every object tagged
 * Finish, and swaps scene lights by instantiating a prefab from Resources. addAnnimatorForModel
 * resolves the clip through the static clipName cache and then calls AnimatorForModel, which also
 * stores the tagged objects in CreateCloth.respawns. lightchange acts only when passed true.
 */
using UnityEngine;
using SolraTec;
using System.Collections.Generic;

public class PrefabObjectCreate : MonoBehaviour {

    public static AnimationClip newClip;
    /// <summary>
    /// Keyed by the clip name passed in, so each clip is loaded from Resources at most once.
    /// </summary>
    public static Dictionary<string, AnimationClip> clipName = new Dictionary<string,AnimationClip>();



    public static void addAnnimatorForModel(string animatorName, string wrapTypr)
    {
        
        // An empty name is ignored and nothing is played.
        if (animatorName != string.Empty)
        {
            if (!clipName.ContainsKey(animatorName))
            {
                newClip = Resources.Load("Animation/" + animatorName, typeof(AnimationClip)) as AnimationClip;
                clipName.Add(animatorName, newClip);
            }
            else
            {
                newClip = clipName[animatorName];
            }
            AnimatorForModel(newClip, animatorName, wrapTypr);
        }
    }

    public static void addAnimationForPath(string gbPath, string wrapTypr)
    {
        
    }

    public static void AnimatorForModel(AnimationClip newClip, string animatorName, string wrapTypr)
    {
        // The tagged objects are also stored in CreateCloth.respawns for use elsewhere.
        GameObject[] respawns = GameObject.FindGameObjectsWithTag("Finish");
        CreateCloth.respawns = respawns;

        //查找场景中的模型

        if (respawns.Length > 0)
        {
            
            for (int i = 0; i < respawns.Length; ++i)
            {
                GameObject modelobj = respawns[i].gameObject;
                if (modelobj != null)
                {
                    Animation anima = null;
                    // An Animation component is added to any tagged object that lacks one.
                    if (modelobj.GetComponent<Animation>() == null)
                    {
                        anima = modelobj.AddComponent<Animation>();
                    }
                    else
                    {
                        anima = modelobj.GetComponent<Animation>();
                    }

                    //动画播放
                    anima.animation.clip = newClip;
					//给动画取名
					anima.AddClip(anima.animation.clip,animatorName);
                    //判断动画的播放类型
					switch(wrapTypr){	
					// Both modes stop the current animation, set the wrap mode and cross-fade to
					// the new clip; any other wrap type assigns the clip without starting it.
					case "Loop":
						//当动画状态为循环模式时先Stop动画，然后循环播放
						modelobj.animation.Stop();
						anima.animation.wrapMode = WrapMode.Loop;
						anima.animation.CrossFade(animatorName);
						break;
					case "Once":
						//为单次播放时先Stop动画，然后播放
						modelobj.animation.Stop();
						anima.animation.wrapMode = WrapMode.Once;
						anima.animation.CrossFade(animatorName);
						break;
					default:
						break;
					}
                }
            }
		}
	}

		
		
	public static void CreatePrefab(string prefab,string prefabType)
    {
	

        // Only the "light" type is handled: the existing Light object and any object already named
        // as the prefab are destroyed before a fresh copy is instantiated and given the prefab's
        // name, so repeated calls keep a single copy.
        if(prefabType == "light")
        {
            //删除背景中的光
            Destroy(GameObject.Find("Light"));
            Destroy(GameObject.Find(prefab));
            prefabType = string.Empty;
            //创建新的光
            GameObject prefabObj = (GameObject)Resources.Load("Light/" + prefab, typeof(GameObject));
            GameObject clone = Instantiate(prefabObj) as GameObject;
            clone.name = prefab;
        }
    }


    public static void lightchange(bool bol)
    {
        // Only true creates Light_Low; false does nothing.
        if(bol)
        {
            //切换为高亮光
            
                CreatePrefab("Light_Low", "light");
            

        }
    }


    
}

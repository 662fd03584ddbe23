/*
 * Declares the contract for loading an animation clip from Resources, or through a coroutine from
 * an asset bundle path, and attaching it with a wrapTypr string to one model or an array.
 */
using UnityEngine;
using System.Collections;

namespace SolraTec
{
    public interface IAnimatorBehaviour
    {
        void GetResourcesLoadAnimatorObject(string anim_Standby_Name, string wrapTypr, GameObject[] respawns);

        IEnumerator GetAssetBundleLoadAnimatorObject(string anim_Standby_Name, string gbPath, string wrapTypr, GameObject[] respawns);

        void AddAnimatorObjectForGameModel(AnimationClip newClip, GameObject modelObj, string wrapTypr);
        void AddAnimatorObjectForArrayGameModel(AnimationClip newClip, GameObject[] respawns, string wrapTypr);
    }
}

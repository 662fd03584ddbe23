/*
 * Declares how an audio clip is loaded from Resources, or through a coroutine from an asset bundle
 * path, and assigned to an AudioSource.
 */
using UnityEngine;
using System.Collections;

namespace SolraTec
{
    public interface IAudioBehaviour
    {
        void GetResourcesLoadAudioObject(AudioSource audioSourceName, string audioName,bool wrapTypr);

        IEnumerator GetAssetBundleLoadAudioObject(AudioSource audioSourceName, string audioName, string gbPath, bool wrapTypr);

        void AddAudioObjectForAudioCompent(AudioSource audioSourceName, AudioClip clip, bool bolType);
    }
}

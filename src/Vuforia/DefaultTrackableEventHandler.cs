/*
 * Reacts to tracking changes of the TrackableBehaviour on the same GameObject, after registering
 * with it in Start and setting continuous autofocus two seconds later. DETECTED, TRACKED and
 * EXTENDED_TRACKED statuses go to OnTrackingFound, and every other status goes to OnTrackingLost,
 * which does nothing. OnTrackingFound enables all child renderers and colliders. On the first find
 * across all instances it resets ReceiveAR state and starts the cloth change. When a target
 * differs from the last one found, it restarts rotation, animation and music. It then parents the
 * shared model under the marker object. The static fields are shared by every handler instance, so
 * the order in which targets are found decides the result.
 */
using UnityEngine;
using System.Collections;
using SolraTec;
using System.Collections.Generic;

namespace Vuforia
{
/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour,
                                            ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES

    /// <summary>
    /// Stays null when the GameObject has no TrackableBehaviour, and then no tracking callbacks
    /// arrive.
    /// </summary>
    private TrackableBehaviour mTrackableBehaviour;
    public static GameObject modelObj;
    public static GameObject imageObj;
    /// <summary>
    /// Shared by all handlers, this is set true on the first find and is never reset here, so that
    /// block runs once per process.
    /// </summary>
    public static bool isFirstRunning = false;
    ObjectRotation objRoation = new ObjectRotation();
    AnimatorPlay AP = new AnimatorPlay();
    MusicPlayer musicObj = new MusicPlayer();
    public bool bolOnTrack = true;
    #endregion // PRIVATE_MEMBER_VARIABLES
    /// <summary>
    /// Holds the name of the last target found. It is cleared by the first-find block, so the
    /// change branch is skipped on that first find.
    /// </summary>
    public static string objName = string.Empty;


    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Start()
    {
        // Started before registration, this coroutine sets the focus mode only after its
        // two-second wait.
        StartCoroutine(CameraDeviceSetFocusMode());

        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    IEnumerator CameraDeviceSetFocusMode()
    {
        yield return new WaitForSeconds(2);
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS



    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
        TrackableBehaviour.Status previousStatus,
        TrackableBehaviour.Status newStatus)
    {

        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }
    #endregion // PUBLIC_METHODS
    #region PRIVATE_METHODS

    void OnTrackingFound()
    {
        // The true argument includes inactive children, so disabled parts are enabled as well.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        Debug.Log("isFirstRunning====" + isFirstRunning);
        if (!isFirstRunning)
        {
            objRoation.Rotation(Loading.GoModel);
            ReceiveAR.bolInvoke = false;
            ReceiveAR.bolDrawTexture = false;
            ReceiveAR.timeCountNumber = 0;
            sendToPlatform.ChangeClothStart();
            isFirstRunning = true;
            objName = string.Empty;
        }

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        // For example, if "001" is found and then "002", the names differ, so the animation count
        // is reset and the rotation, animation and music restart. Finding "002" again skips this
        // block.
        if (objName != string.Empty)
        {
            if (objName != mTrackableBehaviour.TrackableName.ToString())
            {
                Debug.Log("log.TrackableBehaviour.TrackableName " + mTrackableBehaviour.TrackableName);
                objName = mTrackableBehaviour.TrackableName;
                AnimatorPlay.animationCount = 0;
                objRoation.Rotation(Loading.GoModel);
                AP.ArSceneAnimEvent();
                musicObj.MusicForCloths(CreateCloth.currentModle);

            }
        }
        // The name is recorded every time, including on the first find, so the next find can be
        // compared against it.
        objName = mTrackableBehaviour.TrackableName;
        Debug.Log("log.Trackable " + mTrackableBehaviour.TrackableName + " found");
        // The persistent "Model", found by Loading, also while it is hidden.
        modelObj = Loading.GoModel;
        // Any name other than 001 to 005 leaves imageObj unchanged, so the model stays under the
        // last matched marker.
        switch (mTrackableBehaviour.TrackableName)
        {
            case "001":
                imageObj = GameObject.Find(mTrackableBehaviour.TrackableName);
                break;
            case "002":
                imageObj = GameObject.Find(mTrackableBehaviour.TrackableName);
                break;
            case "003":
                imageObj = GameObject.Find(mTrackableBehaviour.TrackableName);
                break;
            case "004":
                imageObj = GameObject.Find(mTrackableBehaviour.TrackableName);
                break;
            case "005":
                imageObj = GameObject.Find(mTrackableBehaviour.TrackableName);
                break;
            default:
                break;
        }
        // Parenting the model to the marker object makes it follow that marker's pose; before any
        // marker named 001 to 005 there is none to follow.
        if (imageObj != null)
            modelObj.transform.parent = imageObj.transform;
    }

    /// <summary>
    /// Nothing is disabled here, so renderers and colliders stay enabled after tracking is lost.
    /// </summary>
    void OnTrackingLost()
    {
    }
    #endregion // PRIVATE_METHODS
}
}

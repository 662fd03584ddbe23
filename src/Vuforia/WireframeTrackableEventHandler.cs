/*
 * Listens for tracking changes on the TrackableBehaviour on this object and shows or hides
 * everything beneath it to match. Start registers the handler. After that, each status change is
 * sorted: DETECTED or TRACKED counts as found, and any other status counts as lost. The matching
 * method then switches every renderer, collider and WireframeBehaviour in the children on or off,
 * and logs the trackable's name.
 */
using UnityEngine;

namespace Vuforia
{
   public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES
 
        private TrackableBehaviour mTrackableBehaviour;
 
        #endregion
 
        #region UNTIY_MONOBEHAVIOUR_METHODS
 
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Without a TrackableBehaviour on this object, no events arrive and the child
            // components keep their current state.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }
 
        #endregion
 
        #region PUBLIC_METHODS
 
        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            // previousStatus is ignored; only the new status decides.
            if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus  == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }
 
        #endregion
 
        #region PRIVATE_METHODS
 
 
        private void OnTrackingFound()
        {
            // Passing true includes inactive children, so components under disabled objects are
            // switched as well. The search also covers this object itself.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);
 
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
 
            // Enable wireframes:
            foreach (WireframeBehaviour component in wireframeComponents)
            {
                component.enabled = true;
            }
 
            // mTrackableBehaviour is set here because this method runs only through the handler
            // registered in Start.
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }
 
 
        /// <summary>
        /// Mirrors OnTrackingFound with false. Both methods should cover the same component types
        /// so that showing and hiding stay symmetric.
        /// </summary>
        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);
 
            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }
 
            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }
            
            // Disable wireframes:
            foreach (WireframeBehaviour component in wireframeComponents)
            {
                component.enabled = false;
            }
 
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }
 
        #endregion
    }
}

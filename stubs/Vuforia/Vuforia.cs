// Stand-in for the Vuforia AR SDK (namespace Vuforia): the SDK behaviours that the scripts in
// src/Vuforia derive from, and the SDK scripts that src lacks (VuforiaBehaviourComponentFactory,
// the IUnityPlayer players, WireframeBehaviour). There is no camera here: the host reports a
// marker's tracking change through TrackableBehaviour.OnTrackerUpdate, which calls the registered
// handlers as the camera would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, DETECTED = 0, TRACKED = 1, EXTENDED_TRACKED = 2 }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        /// <summary>The marker's name in the target database; the object's name unless set.</summary>
        public string mTrackableName;
        public string TrackableName { get { return string.IsNullOrEmpty(mTrackableName) ? name : mTrackableName; } }
        public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            handlers.Add(trackableEventHandler);
        }
        /// <summary>The camera's part: a new tracking status for this marker.</summary>
        public void OnTrackerUpdate(Status newStatus)
        {
            Status previous = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
            {
                try { handler.OnTrackableStateChanged(previous, newStatus); }
                catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message); }
            }
        }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class MarkerAbstractBehaviour : TrackableBehaviour { }
    public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class ObjectTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class PropAbstractBehaviour : TrackableBehaviour { }
    public abstract class SurfaceAbstractBehaviour : TrackableBehaviour { }
    public abstract class WordAbstractBehaviour : TrackableBehaviour { }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
    public abstract class KeepAliveAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class SmartTerrainTrackerAbstractBehaviour : MonoBehaviour { }
    public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
    public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
    public abstract class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
    public abstract class VideoTextureRendererAbstractBehaviour : MonoBehaviour { }
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
    public abstract class WebCamAbstractBehaviour : MonoBehaviour { }

    public abstract class MaskOutAbstractBehaviour : MonoBehaviour
    {
        public Material maskMaterial;
    }

    /// <summary>Shows a trackable's edges; here only its enabled flag.</summary>
    public class WireframeBehaviour : MonoBehaviour { }

    public interface IUnityPlayer { }
    public class AndroidUnityPlayer : IUnityPlayer { }
    public class IOSUnityPlayer : IUnityPlayer { }
    public class NullUnityPlayer : IUnityPlayer { }
    public class PlayModeUnityPlayer : IUnityPlayer { }

    public abstract class QCARAbstractBehaviour : MonoBehaviour
    {
        public IUnityPlayer UnityPlayer { get; private set; }
        public void SetUnityPlayerImplementation(IUnityPlayer implementation) { UnityPlayer = implementation; }
    }

    public interface IBehaviourComponentFactory { }
    public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory { }
    public class BehaviourComponentFactory
    {
        public static IBehaviourComponentFactory Instance { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute { }

    public static class QCARRuntimeUtilities
    {
        /// <summary>False: the player runs on the phone, not in the editor.</summary>
        public static bool IsPlayMode() { return false; }
        /// <summary>True: AR is on in this player.</summary>
        public static bool IsQCAREnabled() { return true; }
    }

    public abstract class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_CONTINUOUSAUTO = 0 }
        public static CameraDevice Instance { get; } = new PhoneCamera();
        static FocusMode? focusMode;
        /// <summary>The last focus mode set, if any (one camera on the phone).</summary>
        public FocusMode? CurrentFocusMode { get { return focusMode; } }
        public bool SetFocusMode(FocusMode mode) { focusMode = mode; return true; }
        sealed class PhoneCamera : CameraDevice { }
    }
}

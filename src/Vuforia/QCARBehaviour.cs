using UnityEngine;
using System;
using System.Linq;

namespace Vuforia
{
// This component is deprecated and exists purely to support uses of this class in users' projects.
// Please use QCARAbstractBehaviour going forwards.
public class QCARBehaviour : QCARAbstractBehaviour
{
    protected void Awake()
    {
        // NullUnityPlayer is kept on platforms other than Android, iOS or editor play mode.
        IUnityPlayer player = new NullUnityPlayer();

        // Temporarily Always use platform specific player for recognized platform
        // independently if we are in play mode
        if (Application.platform == RuntimePlatform.Android)
        {
            player = new AndroidUnityPlayer();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            player = new IOSUnityPlayer();
        }
        else if (QCARRuntimeUtilities.IsPlayMode())
        {
            player = new PlayModeUnityPlayer();
        }

        // The player is set before the factory starter is added below.
        SetUnityPlayerImplementation(player);

        // Adds the BehaviourComponentFactory to the Vuforia GameObject
        gameObject.AddComponent<ComponentFactoryStarterBehaviour>();
    }
}


/// <summary>
/// Helper class used to add the BehaviourComponentFactory to the Vuforia
/// GameObject.
/// </summary>
public class ComponentFactoryStarterBehaviour : MonoBehaviour
{
    private void Awake()
    {
        // Find all the methods tagged with a FactorySetter attribute and invoke them.
        // This allows us to decouple all the dependencies from this script
        // so later on we can strip out the NonEditor folder without any compiler errors.
        var methodInfos = GetType().GetMethods(System.Reflection.BindingFlags.NonPublic |
                                               System.Reflection.BindingFlags.Instance |
                                               System.Reflection.BindingFlags.DeclaredOnly).ToList();
        // Public methods are added as well, so a FactorySetter runs whatever its access modifier.
        methodInfos.AddRange(GetType().GetMethods(System.Reflection.BindingFlags.Public |
                                                  System.Reflection.BindingFlags.Instance |
                                                  System.Reflection.BindingFlags.DeclaredOnly));

        foreach (var methodInfo in methodInfos)
        {
            foreach (var attr in methodInfo.GetCustomAttributes(true))
            {
                // A FactorySetter method must be a parameterless void instance method to bind to
                // Action.
                if (attr is FactorySetter)
                {
                    var action = Delegate.CreateDelegate(typeof(Action), this, methodInfo) as Action;
                    if (action != null)
                        action();
                }
            }
        }
    }

    [FactorySetter]
    private void SetBehaviourComponentFactory()
    {
        Debug.Log("Setting BehaviourComponentFactory");
        // Each Awake replaces the global factory instance with a new one.
        BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
    }
}
}

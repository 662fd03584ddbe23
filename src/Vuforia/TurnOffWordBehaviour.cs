/*
 * When QCAR is enabled at Awake, this destroys the object's MeshRenderer and its child named
 * "Text", if that child exists. Otherwise both are left in place.
 */
using UnityEngine;

namespace Vuforia
{
public class TurnOffWordBehaviour : MonoBehaviour
{
    void Awake()
    {
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);

            //Remove the Text GameObject
            Transform text = transform.FindChild("Text");
            if(text != null)
                Destroy(text.gameObject);
        }
    }
}
}

using UnityEngine;

namespace Vuforia
{
// This component is deprecated and exists purely to support uses of this class in users' projects.
// Please use TurnOffAbstractBehaviour going forwards.
public class TurnOffBehaviour : TurnOffAbstractBehaviour
{
    void Awake()
    {
        // Renderer and filter are removed only when QCAR is enabled; otherwise the mesh stays.
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);

            MeshFilter meshFilter = GetComponent<MeshFilter>();
            Destroy(meshFilter);
        }
    }
}
}

using UnityEngine;

namespace Vuforia
{
public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Start()
    {
        // Bail out if QCAR is not initialized
        // (i.e. if this is not used within an AR scene)
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            Renderer meshRenderer = GetComponent<Renderer>();

            // Initialize key storage values
            int nbMaterials = meshRenderer.materials.Length;
            // One material is swapped directly; with several, every slot gets the mask material so
            // the slot count is unchanged.
            if (nbMaterials == 1)
                meshRenderer.sharedMaterial = maskMaterial;
            else
            {
                // For objects with multiple materials, we want to replace all materials
                // with a masking material
                Material[] newMaterials = new Material[nbMaterials];
                // For example, three materials become three references to maskMaterial.
                for (int i = 0; i < nbMaterials; ++i)
                { 
                    newMaterials[i] = maskMaterial;
                }

                meshRenderer.sharedMaterials = newMaterials;
            }
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS
}
}

/*
 * An empty subclass of SurfaceAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace Vuforia
{
    public class SurfaceBehaviour : SurfaceAbstractBehaviour
    {
    }
}

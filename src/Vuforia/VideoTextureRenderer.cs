using UnityEngine;

namespace Vuforia
{
// This component is deprecated and exists purely to support uses of this class in users' projects.
// Please use VideoTextureRendererVuforiaBehaviour going forwards.
public class VideoTextureRenderer : VideoTextureRendererAbstractBehaviour
{
}
}

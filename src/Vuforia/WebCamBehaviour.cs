using UnityEngine;

namespace Vuforia
{
// This component is deprecated and exists purely to support uses of this class in users' projects.
// Please use WebCamAbstractBehaviour going forwards.
public class WebCamBehaviour : WebCamAbstractBehaviour
{
}
}

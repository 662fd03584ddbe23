using UnityEngine;

namespace Vuforia
{
// This component is deprecated and exists purely to support uses of this class in users' projects.
// Please use KeepAliveAbstractBehaviour going forwards.
[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{   
}
}

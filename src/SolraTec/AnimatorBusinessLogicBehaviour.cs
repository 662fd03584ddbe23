/*
 * Empty concrete subclass that lets the inherited animation loaders be attached as a component.
 */
using UnityEngine;

namespace SolraTec
{
    public class AnimatorBusinessLogicBehaviour : AnimatorAbstractBehaviour
    {
    }
}

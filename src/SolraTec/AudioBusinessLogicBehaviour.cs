/*
 * Concrete audio loader; all behaviour comes from AudioAbstractBehaviour.
 */
using UnityEngine;

namespace SolraTec
{
	public class AudioBusinessLogicBehaviour : AudioAbstractBehaviour
	{
	}
}

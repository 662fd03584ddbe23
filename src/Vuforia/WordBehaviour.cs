/*
 * Empty concrete subclass of WordAbstractBehaviour that can be attached as a component.
 */
using Vuforia;

namespace Vuforia
{
    public class WordBehaviour : WordAbstractBehaviour
    {
        
    }
}

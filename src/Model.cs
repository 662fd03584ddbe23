/*
 * Keeps a single instance: the first one registers itself and marks Loading.GoModel to survive
 * scene loads, and later copies destroy their own object.
 */
using UnityEngine;
using SolraTec;

/// <summary>
/// 模特展示
/// </summary>
public class Model : MonoBehaviour
{
    public static Model InstanceModel = null;/// <summary>实例化</summary>
    void Awake()
    {
        if ( InstanceModel == null )
        {
            InstanceModel = this;
            DontDestroyOnLoad( Loading.GoModel );
        }
        else
        {
            Destroy( transform.gameObject );
        }
    }
}

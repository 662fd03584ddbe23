using UnityEngine;

namespace SolraTec
{
    /// <summary>
    /// 灯光设置
    /// </summary>
    public class LowLightSetBehaviour : MonoBehaviour
    {
        /// <summary>
        /// 加载光照模型
        /// </summary>
        /// <param name="prefab">光照预设名称</param>
        /// <param name="path">预设路径</param>
        public void CreatePrefabModel( string prefab, string path )
        {
            // Loads from Resources as "path/prefab", e.g. "Light/Light_Low". A missing prefab is
            // skipped without error.
            GameObject prefabObj = (GameObject)Resources.Load( path + "/" + prefab, typeof( GameObject ) );
            if ( prefabObj != null )
            {
                GameObject clone = Instantiate( prefabObj ) as GameObject;
                // Named after the prefab, so the "(Clone)" suffix is dropped.
                clone.name = prefab;
            }
        }
        /// <summary>
        /// 加载低光照灯光
        /// </summary>
        /// <param name="bol">是否开启低光照灯光</param>
        public void LowLightSet( bool bol )
        {
            // Only switching on is handled here; false leaves whatever light is present.
            if ( bol )
            {
                // The scene's "Light" object (or an earlier low light) is replaced by the low-light prefab.
                Destroy( GameObject.Find( "Light" ) );
                Destroy( GameObject.Find( "Light_Low" ) );
                CreatePrefabModel( "Light_Low", "Light" );
            }
        }
    }
}

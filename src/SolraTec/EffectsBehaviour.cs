/*
 * Plays a named visual effect by instantiating one of the prefabs held in the ARCamera's
 * ReceiveAR.createThis array under the "Effects" object. EffectsEvent first destroys any existing
 * "EffectsObj", then maps the effect name to an array index. It hands that prefab to
 * CreatePrefabEffectsEvent, which names the new instance "EffectsObj" so the next call can find
 * and remove it.
 */
using UnityEngine;

namespace SolraTec
{
    /// <summary>
    /// 特效设置
    /// </summary>
    public class EffectsBehaviour : MonoBehaviour
    {
        /// <summary>
        /// 特效事件 Test：EffectsEvent("caoren");
        /// </summary>
        /// <param name="toolAnim">特效名称【能够上的工具】</param>
        public void EffectsEvent( string toolAnim )
        {
            // This runs on every call, so even an unknown name clears the current effect without
            // creating a new one.
            Destroy( GameObject.Find( "EffectsObj" ) );
            ReceiveAR receive = (ReceiveAR)GameObject.Find( "ARCamera" ).GetComponent( typeof( ReceiveAR ) );
            switch ( toolAnim )
            {
                case "fangpi" :
                    CreatePrefabEffectsEvent( receive.createThis[6] );//防毗
                break;
                case "jiangshi" :
                    // jiangshi and yuanditiao choose by model. A model named "Female" gets index 0
                    // or 7, any other name gets 4 or 8, and with no current model nothing is
                    // created.
                    if ( CreateCloth.currentModle != null )
                    {
                        if ( CreateCloth.currentModle.name == "Female" )
                        {
                            CreatePrefabEffectsEvent( receive.createThis[0] );//女僵尸
                        }
                        else
                        {
                            CreatePrefabEffectsEvent( receive.createThis[4] );//男僵尸
                        }
                    }
                    break;
                case "jingling" :
                    CreatePrefabEffectsEvent( receive.createThis[1] );//精灵
                    break;
                case "wicthsaoba" :
                    CreatePrefabEffectsEvent( receive.createThis[2] );//巫婆
                break;
                case "caoren" :
                    CreatePrefabEffectsEvent( receive.createThis[3] );//草人
                    break;
                case "jindouyun" :
                    CreatePrefabEffectsEvent( receive.createThis[5] );//筋斗云
                    break;
                case "yuanditiao" :
                    if ( CreateCloth.currentModle != null )
                    {
                        if ( CreateCloth.currentModle.name == "Female" )
                        {
                            CreatePrefabEffectsEvent( receive.createThis[7] );//圆帝貂蝉剑
                        }
                        else
                        {
                            CreatePrefabEffectsEvent( receive.createThis[8] );//圆帝法术
                        }
                    }
                    break;
                case "shuibingyue" :
                    CreatePrefabEffectsEvent( receive.createThis[9] );//水冰月特效
                    break;
                case "shoulijian" :
                    CreatePrefabEffectsEvent( receive.createThis[10] );//手立剑
                    break;
                default :
                break;
            }
        }
        /// <summary>
        /// 生成需要显示特效 预设
        /// </summary>
        public void CreatePrefabEffectsEvent( GameObject obj )
        {
            // The clone takes the Effects object's position and rotation and is then parented to
            // it, so it moves with that object.
            Vector3 pos = GameObject.Find( "Effects" ).transform.position;
            Quaternion qua = GameObject.Find( "Effects" ).transform.rotation;
            GameObject GO = Instantiate( obj, pos, qua ) as GameObject;
            if ( GO != null )
            {
                // This name is what the next EffectsEvent looks up to destroy the previous effect.
                GO.name = "EffectsObj";
                GO.transform.parent = GameObject.Find( "Effects" ).transform;
            }
        }
    }
}

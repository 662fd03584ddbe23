/*
 * Maps a numeric body-part index to the name of a model child object, with one table for "Female"
 * and another for any other sex value. For the four female foot indices, strShoe picks either a
 * heeled or a flat variant, and the variant not chosen is switched off. It is switched off either
 * through CreateCloth.displayComponent, a shared name-to-GameObject dictionary, or by finding it
 * with GameObject.Find and then recording it in that dictionary and in CreateCloth.allCompentlist.
 * The method only deactivates the alternate and never activates the part whose name it returns.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolraTec
{
    /// <summary>
    /// GetCompontDisplay is static, so it is called without an instance attached to a GameObject.
    /// </summary>
    public class ModelConfig : MonoBehaviour
    {
        /// <summary>
        /// Returns the child name for partIndex, or the literal string "null" (not a null
        /// reference) when the index has no entry, for example 0 or 23. strShoe matters only for
        /// female indices 19 to 22, where "0" selects the heel piece and any other value, including
        /// null, selects the flat one.
        /// </summary>
        public static string GetCompontDisplay(int partIndex,string strShoe,string sex)
        {

            string childrenname = string.Empty;
            // Exact, case-sensitive comparison: any other value, including "female" or null, falls
            // through to the second table.
            if (sex == "Female")////女生部位控制///
            {
                // Name of the foot variant to deactivate; it stays empty for every index except 19
                // to 22, so the hiding step below runs only for those.
                string hidename=string.Empty;
                switch (partIndex)
                {
                    case 1:
                        childrenname="neck";
                        break;
                    case 2:
                        childrenname="body_top";
                        break;
                    case 3:
                        childrenname="body_middle";
                        break;
                    case 4:
                        childrenname="body_bottom";
                        break;
                    case 5:
                        childrenname="shoulder_left";		
                        break;
                    case 6:
                        childrenname="shoulder_right";
                        break;
                    case 7:
                        childrenname="arm_up_left";
                        break;
                    case 8:
                        childrenname="arm_up_right";
                        break;
                    case 9:
                        childrenname="arm_down_left";
                        break;
                    case 10:
                        childrenname="arm_down_right";
                        break;
                    case 11:
                        childrenname="hand_left";
                        break;
                    case 12:
                        childrenname="hand_right";
                        break;

                    case 13:
                        childrenname="hip_top";
                        break;
                    case 14:
                        childrenname="hip_bottom";
                        break;
                    case 15:
                        childrenname="leg_down_left";
                        break;
                    case 16:
                        childrenname="leg_down_right";
                        break;
                    case 17:
                        childrenname="leg_up_left";
                        break;
                    case 18:
                        childrenname="leg_up_right";
                        break;
                    case 19:
                        // Example: partIndex 19 with strShoe "0" returns "foot_heel_front_left"
                        // and hides "foot_front_left"; with "1" the two names swap roles.
                        if(strShoe=="0")
                        {
                            childrenname="foot_heel_front_left";
                            hidename="foot_front_left";
                        }else
                        {
                            childrenname="foot_front_left";
                            hidename="foot_heel_front_left";
                        }
                        break;
                    case 20:
                        if(strShoe=="0")
                        {
                            childrenname="foot_heel_front_right";
                            hidename="foot_front_right";
                        }else
                        {
                            childrenname="foot_front_right";
                            hidename="foot_heel_front_right";
                        }
                        break;
                    case 21:
                        if(strShoe=="0")
                        {
                            childrenname="foot_heel_behind_left";
                            hidename="foot_behind_left";
                        }else
                        {
                            childrenname="foot_behind_left";
                            hidename="foot_heel_behind_left";
                        }
                        break;
                    case 22:
                        if(strShoe=="0")
                        {
                            childrenname="foot_heel_behind_right";
                            hidename="foot_behind_right";
                        }else
                        {
                            childrenname="foot_behind_right";
                            hidename="foot_heel_behind_right";
                        }
                        break;

                    default :
                        childrenname="null";
                        break;
                }
                if(hidename!=string.Empty)
                {
                    // A cached entry is deactivated directly, and the dictionary and list are left
                    // as they are.
                    if(CreateCloth.displayComponent.ContainsKey(hidename))
                    {
                        CreateCloth.displayComponent[hidename].SetActive(false);
                    }else
                    {
                        // GameObject.Find only returns active objects, so an alternate that is
                        // already inactive and not cached is not found, and nothing is recorded
                        // for it.
                        GameObject temp_gameObj=GameObject.Find(hidename);
                        if(temp_gameObj!=null)
                        {
                            temp_gameObj.SetActive(false);
                            // The key is absent on this path, so this Remove does nothing;
                            // together with the list's Remove before Add it keeps each entry
                            // single, and the object ends up last in allCompentlist.
                            CreateCloth.displayComponent.Remove(hidename);
                            CreateCloth.displayComponent.Add(hidename,temp_gameObj);
                            CreateCloth.allCompentlist.Remove(temp_gameObj);
                            CreateCloth.allCompentlist.Add(temp_gameObj);

                        }
                    }

                }

            }else
            {
                // Non-female table: it has no entries for 3 and 14, which therefore return "null";
                // index 13 maps to a single "hip"; and feet 19 to 22 ignore strShoe and hide
                // nothing.
                switch (partIndex)
                {
                    case 1:
                        childrenname="neck";
                        break;
                    case 2:
                        childrenname="body_top";
                        break;
                    case 4:
                        childrenname="body_bottom";
                        break;
                    case 5:
                        childrenname="shoulder_left";		
                        break;
                    case 6:
                        childrenname="shoulder_right";
                        break;
                    case 7:
                        childrenname="arm_up_left";
                        break;
                    case 8:
                        childrenname="arm_up_right";
                        break;
                    case 9:
                        childrenname="arm_down_left";
                        break;
                    case 10:
                        childrenname="arm_down_right";
                        break;
                    case 11:
                        childrenname="hand_left";
                        break;
                    case 12:
                        childrenname="hand_right";
                        break;
                    case 13:
                        childrenname="hip";
                        break;
                    case 15:
                        childrenname="leg_down_left";
                        break;
                    case 16:
                        childrenname="leg_down_right";
                        break;
                    case 17:
                        childrenname="leg_up_left";
                        break;
                    case 18:
                        childrenname="leg_up_right";
                        break;
                    case 19:
                        childrenname="foot_front_left";
                        break;
                    case 20:
                        childrenname="foot_front_right";
                        break;
                    case 21:
                        childrenname="foot_behind_left";
                        break;
                    case 22:
                        childrenname="foot_behind_right";
                        break;
                    default :
                        childrenname="null";
                        break;
                }
            }
            // The name is returned whether or not a matching object exists; only the female foot
            // cases touch scene objects.
            return childrenname;		

        }
    }
}

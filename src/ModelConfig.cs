/*
 * Maps a numeric body-part index to the name of a model component, with one table for the female
 * model and another for any other sex value. For the female model, foot indices 19 to 22 choose
 * between heel and flat variants using the shoe flag and deactivate the opposite variant,
 * recording it in CreateCloth's dictionary and list. Unknown indices return the literal text
 * "null", not a null reference.
 */
using UnityEngine;

public class ModelConfig : MonoBehaviour {
	

/// <summary>
/// 先通过服装类别再转化为具体某个服装
/// </summary>
/// <returns>The object display.</returns>
/// <param name="strInt">Component number.</param>
/// <param name="strShoe">Shoe type.</param>
/// <param name="sex">Sex.</param>
	public static string GetCompontDisplay(int strInt,string strShoe,string sex){
		string renturnStr = string.Empty;
		// Any sex value other than exactly "Female" uses the second table, which has no entries
		// for 3 or 14 and names index 13 "hip" instead of hip_top.
		if(sex == "Female"){
		string hideStr = string.Empty;
		switch(strInt){
			case 1:
				renturnStr = "neck";
				break;
			case 2:
				renturnStr = "body_top";
				break;
			case 3:
				renturnStr = "body_middle";
				break;
			case 4:
				renturnStr = "body_bottom";
				break;
			case 5:
				renturnStr = "shoulder_left";
				break;
			case 6:
				renturnStr = "shoulder_right";
				break;
			case 7:
				renturnStr = "arm_up_left";
				break;
			case 8:
				renturnStr = "arm_up_right";
				break;
			case 9:
				renturnStr = "arm_down_left";
				break;
			case 10:
				renturnStr = "arm_down_right";
				break;
			case 11:
				renturnStr = "hand_left";
				break;
			case 12:
				renturnStr = "hand_right";
				break;
			case 13:
				renturnStr = "hip_top";
				break;
			case 14:
				renturnStr = "hip_bottom";
				break;
			case 15:
				renturnStr = "leg_down_left";
				break;
			case 16:
				renturnStr = "leg_down_right";
				break;	
			case 17:
				renturnStr = "leg_up_left";
				break;
			case 18:
				renturnStr = "leg_up_right";
				break;	
			case 19:		
				// Shoe flag "0" selects the heel variant and hides the flat one, and any other
				// value does the reverse; for example 19 with "0" returns foot_heel_front_left and
				// hides foot_front_left.
				if(strShoe == "0")
				{
					renturnStr = "foot_heel_front_left";
					hideStr = "foot_front_left";
				}	
				else
				{
					renturnStr = "foot_front_left";
					hideStr = "foot_heel_front_left";
				}
				break;
			case 20:
				if(strShoe == "0")
				{
					renturnStr = "foot_heel_front_right";
					hideStr = "foot_front_right";
				}	
				else
				{
					renturnStr = "foot_front_right";
					hideStr = "foot_heel_front_right";
				}
				break;
			case 21:
				if(strShoe == "0")
				{
					renturnStr = "foot_heel_behind_left";
					hideStr = "foot_behind_left";
				}	
				else
				{
					renturnStr = "foot_behind_left";
					hideStr = "foot_heel_behind_left";
				}
				break;
			case 22:
				if(strShoe == "0")
				{
					renturnStr = "foot_heel_behind_right";
					hideStr = "foot_behind_right";
				}	
				else
				{
					renturnStr = "foot_behind_right";
					hideStr = "foot_heel_behind_right";
				}
				break;	
			default:
				// Callers must compare this result against the string "null" to detect an unknown
				// index.
				renturnStr = "null";
				break;
			}
			// hideStr stays empty for indices other than 19 to 22, so nothing is hidden for them.
			if(hideStr != string.Empty){//判断该组件没有隐藏，则隐藏，否则找到该组件，隐藏后，为了不重复隐藏或显示该组件，则吧该组件从字典和list中先移除再添加
				// A part already in displayComponent is deactivated through its stored reference,
				// since GameObject.Find cannot locate objects that are already inactive.
				if(CreateCloth.displayComponent.ContainsKey(hideStr)){
					CreateCloth.displayComponent[hideStr].SetActive(false);
				}
				else{
					GameObject go = GameObject.Find(hideStr);
					if(go != null){
						go.SetActive(false);
						// Removing before adding avoids a duplicate-key exception in the
						// dictionary and a second copy of the object in the list.
						CreateCloth.displayComponent.Remove(hideStr);
						CreateCloth.displayComponent.Add(hideStr,go);
						CreateCloth.allCompentlist.Remove(go);
						CreateCloth.allCompentlist.Add(go);
					}
				}
			}
		}
		else{
			switch(strInt){
			case 1:
				renturnStr = "neck";
				break;
			case 2:
				renturnStr = "body_top";
				break;
			case 4:
				renturnStr = "body_bottom";
				break;
			case 5:
				renturnStr = "shoulder_left";
				break;
			case 6:
				renturnStr = "shoulder_right";
				break;
			case 7:
				renturnStr = "arm_up_left";
				break;
			case 8:
				renturnStr = "arm_up_right";
				break;
			case 9:
				renturnStr = "arm_down_left";
				break;
			case 10:
				renturnStr = "arm_down_right";
				break;
			case 11:
				renturnStr = "hand_left";
				break;
			case 12:
				renturnStr = "hand_right";
				break;
			case 13:
				renturnStr = "hip";
				break;
			case 15:
				renturnStr = "leg_down_left";
				break;
			case 16:
				renturnStr = "leg_down_right";
				break;	
			case 17:
				renturnStr = "leg_up_left";
				break;
			case 18:
				renturnStr = "leg_up_right";
				break;	
			case 19:					
				renturnStr = "foot_front_left";
				break;
			case 20:
				renturnStr = "foot_front_right";
				break;
			case 21:
				renturnStr = "foot_behind_left";
				break;
			case 22:
				renturnStr = "foot_behind_right";
				break;	
			default:
				renturnStr = "null";
				break;
			}
		}
		return renturnStr;
	}
	
}

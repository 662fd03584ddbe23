/*
 * Draws four hold-to-repeat buttons with a custom skin and forwards each press as a key=value
 * command string to the ReceiveMessages component found at start. The buttons appear only while
 * both static flags display and capdiaplay are true, and their rectangles are laid out on a
 * 1024x768 design grid scaled to the screen.
 */
using UnityEngine;

public class GUISkinStyle : MonoBehaviour {

    private ReceiveMessages re;
    //皮肤
    public GUISkin myskin;
    /// <summary>
    /// Read once at field initialization rather than every frame, so a later change in resolution
    /// does not rescale the buttons.
    /// </summary>
    private float screenW = Screen.width;
    private float screenH = Screen.height;

	// Use this for initialization
	void Start () {
        re = GameObject.Find("ReceiveMessages").GetComponent<ReceiveMessages>();//查找脚本
	}
	
    public static bool display = true;

    public static bool capdiaplay = true;

	void OnGUI () {

        if (display && capdiaplay)
        {


            GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
            GUI.skin = myskin;//皮肤
            // Scale factors from the 1024x768 layout: on a 2048x1536 screen x and y are both 2, so
            // the first button sits at 1804,472 and is 220x100.
            float x = screenW / 1024;  //订制皮肤的宽度
            float y = screenH / 768;      //订制皮肤的高度
            // RepeatButton reports true on repeated GUI passes while it is held, so the move
            // command keeps being sent for as long as the button is pressed.
            if (GUI.RepeatButton(new Rect(902 * x, 236 * y, 110 * x, 50 * y), " ", "Custom0"))
            {
                re.getmessages("functionName=ClothsMove;MoveType=1");      
            }
            if (GUI.RepeatButton(new Rect(902 * x, 298 * y, 110 * x, 50 * y), " ", "Custom1"))
            {
                re.getmessages("functionName=ClothsMove;MoveType=2");
            }
            if(GUI.RepeatButton(new Rect(20 * x, 160 * y, 110 * x, 50 * y), " ", "Custom2"))
            {
                re.getmessages("functionName=RoationMove;RoationType=1");
            }
            if(GUI.RepeatButton(new Rect(898 * x, 160 * y, 110 * x, 50 * y), " ", "Custom3"))
            {
                re.getmessages("functionName=RoationMove;RoationType=2");
            }

            GUI.EndGroup();
        }
	}

}

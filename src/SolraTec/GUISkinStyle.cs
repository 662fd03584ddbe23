/*
 * Draws four square repeat buttons, laid out for a 1024x768 screen, that send command strings to a
 * ReceiveMessages object while they are held. Two buttons send cloth moves and two send rotations.
 * Nothing is drawn unless both static flags are true.
 */
using UnityEngine;


namespace SolraTec
{
		public class GUISkinStyle : MonoBehaviour
		{
			public static bool capdiaplay = true;
			
			public GUISkin myskin;
			public static bool display;
			
			/// <summary>
			/// Read once when the component is created, so later resolution changes do not move the
			/// buttons.
			/// </summary>
			private float screenW = Screen.width;
			
			private float screenH = Screen.height;

		private ReceiveMessages re;
		
		// Use this for initialization
		void Start ()
		{
				// Find returns null when no object has this name.
				re = GameObject.Find("ReceiveMessages").GetComponent<ReceiveMessages>();
		
		}
		
		private void OnGUI()
		{
			
			if (display && capdiaplay)
			{
				
				GUI.BeginGroup(new Rect(0, 0, screenW, screenH));
				
				GUI.skin = myskin;
				
				// For example, at 2048x1536 both factors are 2, so the first button sits at x
				// 1804. Height also uses scaleW, so the buttons stay square.
				float scaleW = screenW / 1024;
				float scaleH = screenH / 768;
				
				// RepeatButton reports true on every GUI pass while it is held, so the message
				// repeats for as long as the button is pressed.
				if (GUI.RepeatButton(new Rect(902f * scaleW, 236f * scaleH, 110f * scaleW, 110f * scaleW), " ", "Custom0"))
				{
					
					re.getmessages("functionName=ClothsMove;MoveType=1");
				}
				
				if (GUI.RepeatButton(new Rect(902f * scaleW, 298f * scaleH, 110f * scaleW, 110f * scaleW), " ", "Custom1"))
				{
					re.getmessages("functionName=ClothsMove;MoveType=2");
				}

				if (GUI.RepeatButton(new Rect(20f * scaleW, 160f * scaleH, 110f * scaleW, 110f * scaleW), " ", "Custom2"))
				{
					re.getmessages("functionName=RoationMove;RoationType=1");
					
				}
				if (GUI.RepeatButton(new Rect(898f * scaleW, 160f * scaleH, 110f * scaleW, 110f * scaleW), " ", "Custom3"))
				{
					re.getmessages("functionName=RoationMove;RoationType=2");
					
				}
				
				GUI.EndGroup();
			}
			
		}
		
	}
}

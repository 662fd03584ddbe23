/*
 * Draws an image and a thin bar over it while ReceiveAR.bolDrawTexture is set. The bar slides down
 * and wraps back to the top.
 */
using UnityEngine;

namespace SolraTec
{
	public class GuiArStyle : MonoBehaviour
	{
		public Texture tex;
		public Texture texImage;
		public static float scaleW;
		public static float scaleH;
		public static float speed = 80f;
		// Use this for initialization
		void Start ()
		{
			scaleW = Screen.width / 1024f;
			scaleH = Screen.height / 768f;
		}
		
		private void OnGUI()
		{
			if (ReceiveAR.bolDrawTexture)
			{
				GUI.DrawTexture(new Rect(83 * scaleW, 83 * scaleH, 856 * scaleW, 560 * scaleH), texImage);
				speed += Time.deltaTime * 120;
				// With a 768-pixel height, scaleH is 1, so the bar restarts at 84 once speed
				// passes 1024.
				if ( speed > 1024 * scaleH )
				{
					speed = 84;
				}
				GUI.DrawTexture(new Rect(82 * scaleW, speed * scaleH, 856 * scaleW, 23 * scaleH), tex);
			}

		}

	}
}

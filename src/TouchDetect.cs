/*
 * Handles taps on the male or female touch colliders while a model exists. Each tap plays a short
 * reaction animation with its sound. After four taps of one character, the next tap plays a
 * stronger animation and sound and resets both counters.
 */
using UnityEngine;
using SolraTec;

public class TouchDetect : MonoBehaviour
{
    private MusicPlayer mPlay = new MusicPlayer();
    private AnimatorPlay AP = new AnimatorPlay();

    /// <summary>
    /// One counter per character, but the strong reaction on either one resets both.
    /// </summary>
    public static int intCountM;
    public static int intCountF;
    /// <summary>
    /// Reads and writes AnimatorPlay's static name, so the value set here is the one the player
    /// sees.
    /// </summary>
    public static string annimaitonNames { get { return AnimatorPlay.annimaitonNames; } set { AnimatorPlay.annimaitonNames = value; } }
    public static string musicNames = string.Empty;

    private void OnGUI()
    {
         if (CreateCloth.currentModle != null)
        {
            if (Input.touchCount > 0)
            {
                if (Input.touchCount == 1)
                {
                    Event e = Event.current;
                    // OnGUI can run several times per frame, so only the single-click MouseDown
                    // event is handled to act once per tap.
                    if (e.isMouse && e.type == EventType.MouseDown && e.clickCount == 1)
                    {                  
                        RaycastHit l_hit;
                        Ray l_ray = (GameObject.Find("Camera").camera).ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(l_ray, out l_hit, Mathf.Infinity))
                        {
                            // Any raycast hit clears the animation count and name, even when the
                            // hit object is not a touch collider.
                            AnimatorPlay.animationCount = 0;
                            annimaitonNames = string.Empty;
                            if (l_hit.transform.name == "Female_Touch")
                            {                             
                                // Taps one to four raise intCountF to 4 and play the touyun pair.
                                // The fifth tap sees 4 > 3, plays the yundao pair and zeroes both
                                // counters.
                                if (intCountF > 3)
                                {
                                    intCountF = 0;
                                    intCountM = 0;
                                    annimaitonNames = "Female_Touch_yundao";
                                    musicNames = "xiangjiaopi";
                                }
                                else
                                {
                                    intCountF++;
                                    annimaitonNames = "Female_Touch_touyun";
                                    musicNames = "TouYun";
                                }
                                
                                AP.StandbyAnimatorFilePlay(false, annimaitonNames, "Finish", "Once", string.Empty);
                                mPlay.MusicARforAnim(musicNames);
                            }
                            else if (l_hit.transform.name == "Male_Touch")
                            {
                                // Same cycle as the female branch, counted on intCountM.
                                if (intCountM > 3)
                                {
                                    intCountF = 0;
                                    intCountM = 0;
                                    annimaitonNames = "Male_Touch_yundao";
                                    musicNames = "xiangjiaopi";
                                }
                                else
                                {
                                    intCountM++;
                                    annimaitonNames = "Male_Touch_touyun";
                                    musicNames = "TouYun";
                                }
                                
                                AP.StandbyAnimatorFilePlay(false, annimaitonNames, "Finish", "Once", string.Empty);
                                mPlay.MusicARforAnim(musicNames);
                            }
                        }
                    }
                }
            }
        }
    }
}

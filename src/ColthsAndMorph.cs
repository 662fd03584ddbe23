/*
 * Two 19-step tables of values from 0 to 1; each peaks at 1.0 at index 12 and returns to 0.
 */
using UnityEngine;

public class ColthsAndMorph : MonoBehaviour{

    public static float[] fMorphValEyeLClosed = {0f, 0.05f , 0.1f , 0.15f , 0.2f , 0.275f , 0.35f , 0.425f , 0.5f , 0.625f , 0.75f , 0.875f , 1.0f , 0.75f , 0.5f , 0.25f , 0f , 0f , 0f};
	public static float[] fMorphValEyeRClosed  = {0f , 0.125f , 0.25f , 0.375f , 0.5f , 0.575f , 0.65f , 0.725f , 0.8f , 0.85f , 0.9f , 0.95f , 1.0f , 0.875f , 0.75f , 0.625f , 0.5f , 0.25f , 0f};
}

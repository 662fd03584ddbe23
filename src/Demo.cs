/*
 * Every frame, copies six inspector values onto the eye's shared material: iris scale, dilation,
 * parallax depth and an RGB tint.
 */
using UnityEngine;

public class Demo : MonoBehaviour {

	public Renderer eye;

	public float sizeValue = 1f;
	public float dilationValue = 0.5f;
	public float depthValue = 0.1f;
	public float rValue = 0.5f;
	public float gValue = 0.5f;
	public float bValue = 0.6f;

	// Update is called once per frame
	void Update () {
		// sharedMaterial changes every renderer that uses this material.
		eye.sharedMaterial.SetFloat("_IrisScale", sizeValue);
		eye.sharedMaterial.SetFloat("_Dilation", dilationValue);
		eye.sharedMaterial.SetFloat("_Parallax", depthValue);
		eye.sharedMaterial.SetColor ("_Color", new Color (rValue, gValue, bValue));
	}
}

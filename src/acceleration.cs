/*
 * Each frame, the device's accelerometer x value moves the Plane object and the Female model (or
 * Male if there is no Female) sideways, each at its own speed.
 */
using UnityEngine;

public class acceleration : MonoBehaviour {
	private float x=-0.4640298f;
	private float Modlesx;
	private float bjspeed=30f,Modlesspeed=15f;
	private GameObject bj;
	private GameObject currentModles;
	void Start () {
		bj=GameObject.Find("Plane");
	}

	// Update is called once per frame
	void Update () {
		if(GameObject.Find("Female")!=null){
			currentModles=GameObject.Find("Female");
		}else if(GameObject.Find("Male")!=null){
			currentModles=GameObject.Find("Male");
		}
		x=x+(Input.acceleration.x*bjspeed)*Time.deltaTime;
		Modlesx=Modlesx+(Input.acceleration.x*Modlesspeed)*Time.deltaTime;
		// Plane x stays in [-2.5, 2.5] and model x in [-0.5, 0.5]; for example, 2.4 plus a step of
		// 0.2 clamps to 2.5.
		if(x<-2.5f){
			x=-2.5f;
		}else if(x>2.5f){
			x=2.5f;
		}

		if(Modlesx<-0.5f){
			Modlesx=-0.5f;
		}else if(Modlesx>0.5f){
			Modlesx=0.5f;
		}
		bj.transform.localScale=new Vector3(5.448647f,4.761126f,14.37807f);
		bj.transform.position=new Vector3(x,bj.transform.position.y,bj.transform.position.z);

		if(currentModles!=null){
			currentModles.transform.position=new Vector3(Modlesx,-15f,0);
		}
	}
}

/*
 * Rotates the scene model about its vertical axis while a single touch drags across the object
 * named Boxrouth, and resets the model's rotation on request. The Isolation and TouchCollider
 * objects are hidden during the drag and shown again when the finger lifts. All three object
 * references are looked up once in static initializers, so those objects must exist and be active
 * when the class is first used.
 */
using UnityEngine;

public class ObjectRotation : MonoBehaviour {

	//定义眩晕罩
	static GameObject Isolation = GameObject.Find("Isolation");
	//定义触碰
	static GameObject touchCollider = GameObject.Find("TouchCollider");
	//定义场景中的模型
	public static GameObject modelobj = GameObject.Find("Model");

   public static void RotaionObject()
   {
        if(CreateCloth.currentModle != null)
        {
            // Only single-finger gestures rotate; two or more touches are ignored.
            if(Input.touchCount == 1)
            {

                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    //发射射线检测是否射到碰撞框上
                    RaycastHit hit;//变量未赋值  
                    //获取"Main Camera"  
                    GameObject Main = GameObject.Find("Main Camera");

                    //发射一条从摄像机位置到当前鼠标点的射线	//射线转换  

                    Ray ray = Main.camera.ScreenPointToRay(Input.mousePosition);
                    //检测射线是否触碰到碰撞框
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                    {
                        if (hit.transform.name == "Boxrouth")
                        {

                            Isolation.SetActive(false);
                            touchCollider.SetActive(false);

                            float rotInitialYAngle = 0.0f;
                            // Dragging right gives a positive Mouse X and so a negative yaw; the
                            // value is scaled by 120 and by the frame time.
                            rotInitialYAngle -= Input.GetAxis("Mouse X") * 120 * Time.deltaTime;
                            modelobj.transform.Rotate(new Vector3(0, rotInitialYAngle, 0));
                        }
                    }
                   
                }

                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    //当点击手指抬起时  


                    Isolation.SetActive(true);
                    touchCollider.SetActive(true);

                }
            }
            
        }
   }


    public static void Rotation(GameObject obj)
    {
        if (obj != null)
        {

            Quaternion rotation;
            rotation = new Quaternion();
            rotation.x = 0.0f;
            rotation.y = 0.0f;
            rotation.z = 0.0f;
            rotation.w = 1.0f;
            // rotation.y is the quaternion's y component, not an angle in degrees; any nonzero
            // value resets the object to the identity rotation.
            float yRoatation = obj.transform.rotation.y;
            if (yRoatation != 0)
            {
                obj.transform.rotation = rotation;
            }
        }
    }
}

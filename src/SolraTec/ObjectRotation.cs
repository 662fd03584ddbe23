/*
 * Turns the loaded model around its up axis when one finger drags across the object named
 * Boxrouth. It also offers a reset of an object's rotation to identity.
 */
using UnityEngine;

namespace SolraTec
{
    public class ObjectRotation : MonoBehaviour
    {
        public static void RotaionObject(string sceneName)
        {
            // Acts only with a current model and exactly one moving touch.
            if (CreateCloth.currentModle != null && Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    RaycastHit l_hit;

                    GameObject main_Camera = GameObject.Find("Main Camera");
                    // The class_ar scene casts from the object named Camera; every other scene
                    // uses Main Camera.
                    switch (sceneName)
                    {
                        case "class_ar":
                            main_Camera = GameObject.Find("Camera");
                            break;
                    }

                    Ray l_ray = main_Camera.camera.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(l_ray, out l_hit, Mathf.Infinity))
                    {
                        if (l_hit.transform.name == "Boxrouth")
                        {
                            float input_y = 0f;
                            // The turn is minus the horizontal mouse axis times 120 degrees per
                            // second, so a rightward swipe gives a negative y turn.
                            input_y -= Input.GetAxis("Mouse X") * 120 * Time.deltaTime;
                            Loading.GoModel.transform.Rotate(new Vector3(0, input_y, 0));
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Resets rotation to identity when the quaternion y component is not zero.
        /// </summary>
        public void Rotation(GameObject obj)
        {
            if (obj != null)
            {
                // A turn purely about x or z has a zero y component, so such rotations are left as
                // they are.
                if (obj.transform.rotation.y != 0)
                {
                    obj.transform.rotation = Quaternion.identity;
                }
            }
        }
    }
}

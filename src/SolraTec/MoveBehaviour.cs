/*
 * Moves the main camera and spins the loaded model in the class_face scene. Update reads one-shot
 * flags set by RepeatRotation and FarAndNear, then touch gestures. A single touch on the
 * TouchCollider pans the camera, and two touches pinch-zoom it. Zoom from buttons or pinch only
 * moves the camera while its world z stays between 10 and 55.
 */
using UnityEngine;

namespace SolraTec
{
    public class MoveBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The flags are static, so a call on any instance is seen by every instance's Update. Each
        /// flag is cleared after one frame's step.
        /// </summary>
        private static bool isfar = false;
        private static bool isnear = false;
        public static float distance = 22f;
        private static float translatespeed = 10f;
        private static float translatespeeds = 13f;
        private static bool isRotationRight = false;
        private static bool isRotationLeft = false;
        /// <summary>
        /// Degrees per second around the model's up axis; the sign picks the direction.
        /// </summary>
        private static float Rotate_y = 0f;
        private Vector2 oldPosition1;
        private Vector2 oldPosition2;
        private Vector2 m_screenpos = new Vector2();

        private void Start()
        {
            Input.multiTouchEnabled = true;
            // The legacy rigidbody shortcut is null when no Rigidbody is attached, hence the
            // check. Freezing rotation keeps physics from turning the object.
            if (rigidbody)
            {
                rigidbody.freezeRotation = true;
            }
        }

        private void Update()
        {
            // Every gesture and button effect is ignored in any other scene.
            if (SceneSwitchingS.changeSceneName == "class_face")
            {
                if (isfar || isnear)
                {
                    // Each call moves one frame's step of 10 units per second, about 0.17 units at
                    // 60 fps. The flag is cleared at once, so FarAndNear must be called every
                    // frame for steady motion.
                    if (isfar)
                    {
                        // The check uses world z but Translate moves along the camera's local
                        // forward axis, so the bounds hold only while that axis stays near world
                        // z.
                        if (Camera.main.transform.position.z > 10f)
                        {
                            Camera.main.transform.Translate(Vector3.forward * Time.deltaTime * translatespeed);
                        }
                        isfar = false;
                    }

                    if (isnear)
                    {
                        if (Camera.main.transform.position.z < 55f)
                        {
                            Camera.main.transform.Translate(Vector3.forward * Time.deltaTime * -translatespeed);
                        }
                        isnear = false;
                    }
                }
                MobileInputs();
                if (isRotationRight || isRotationLeft)
                {
                    if (isRotationRight)
                    {
                        // At 300 degrees per second the model turns about 5 degrees per frame at
                        // 60 fps.
                        Rotate_y = -300f;
                        isRotationRight = false;
                    }
                    if (isRotationLeft)
                    {
                        Rotate_y = 300f;
                        isRotationLeft = false;
                    }
                    Loading.GoModel.transform.Rotate(Vector3.up * Time.deltaTime * Rotate_y);
                }
            }
        }

        /// <summary>
        /// True queues a rightward turn (negative y) and false a leftward one, each for the next
        /// Update only.
        /// </summary>
        public void RepeatRotation(bool bol)
        {
            if (bol)
            {
                isRotationRight = true;
                isRotationLeft = false;
            }
            else
            {
                isRotationRight = false;
                isRotationLeft = true;
            }
        }

        /// <summary>
        /// True queues a forward step and false a backward step, each for the next Update only.
        /// </summary>
        public void FarAndNear(bool bol)
        {
            if (bol)
            {
                isfar = true;
                isnear = false;
            }
            else
            {
                isfar = false;
                isnear = true;
            }
        }

        /// <summary>
        /// Drags the camera by the mouse axis deltas, scaled by frame time, only while the left
        /// button is held.
        /// </summary>
        private void DesktopInput()
        {
            float dx = Input.GetAxis("Mouse X");
            float dy = Input.GetAxis("Mouse Y");
            if (dx != 0f || dy != 0f)
            {
                if (Input.GetMouseButton(0))
                {
                    Camera.main.transform.Translate(new Vector3(dx * Time.deltaTime, dy * Time.deltaTime, 0f));
                }
            }
        }

        /// <summary>
        /// 光标手势
        /// </summary>
        private void MobileInputs()
        {
            // A single touch pans only when the ray under the pointer hits an object named
            // TouchCollider, so other objects block panning.
            if (Input.touchCount > 0)
            {
                if (Input.touchCount == 1)
                {
                    RaycastHit l_hit;
                    GameObject main_Camera = GameObject.Find("Main Camera");
                    Ray l_ray = (main_Camera.camera).ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(l_ray, out l_hit, Mathf.Infinity) && l_hit.transform.name == "TouchCollider")
                    {
                        if (Input.touches[0].phase == TouchPhase.Began)
                        {
                            m_screenpos = Input.touches[0].position;
                        }
                        else if (Input.touches[0].phase == TouchPhase.Moved)
                        {
                            // The camera moves against the finger's delta, so the scene seems to
                            // follow the finger.
                            Camera.main.transform.Translate(new Vector3(-Input.touches[0].deltaPosition.x * Time.deltaTime, -Input.touches[0].deltaPosition.y * Time.deltaTime, 0f));
                        }
                    }
                }
            }

            // Pinch zoom runs when either of the first two touches moves. The old positions are
            // taken when the second finger comes down, so the first move compares against them.
            if (Input.touchCount > 1)
            {
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    oldPosition1 = Input.GetTouch(0).position;
                    oldPosition2 = Input.GetTouch(1).position;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    Vector2 newPosition1 = Input.GetTouch(0).position;
                    Vector2 newPosition2 = Input.GetTouch(1).position;

                    // Fingers spreading apart move the camera forward at 13 units per second;
                    // equal or shrinking spread moves it back.
                    if (isEnlarge(oldPosition1, oldPosition2, newPosition1, newPosition2))
                    {
                        //Scale up;
                        if (Camera.main.transform.position.z > 10f)
                        {
                            Camera.main.transform.Translate(Vector3.forward * Time.deltaTime * translatespeeds);
                        }
                    }
                    else
                    {
                        //Scale down
                        if (Camera.main.transform.position.z < 55f)
                        {
                            Camera.main.transform.Translate(Vector3.forward * Time.deltaTime * -translatespeeds);
                        }
                    }

                    //Store the new touch positions
                    oldPosition1 = newPosition1;
                    oldPosition2 = newPosition2;
                }
            }
        }

        /// <summary>
        /// Compares the Euclidean distance between the old pair and the new pair. For example, old
        /// points (0,0) and (3,4) give 5, and new points (0,0) and (6,8) give 10, so it returns
        /// true. Equal distances return false.
        /// </summary>
        public bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
        {
            float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
            float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
            if (leng1 < leng2)
            {
                return true;
            }
            else return false;
        }

    }
}

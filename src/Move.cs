/*
 * Moves this object along z in small steps on near or far requests, and lets a one-finger vertical
 * drag slide the scene's Female or Male model up or down. FarAndNear only sets a flag, and Update
 * uses it up on the next frame, so each call gives one small step. Every frame the zoom step runs
 * first, then movepos.
 */
using UnityEngine;

public class Move : MonoBehaviour
{

    //鼠标滑动的坐标
    private Vector3 fristPos;
    private Vector3 twoPos;

    private GameObject Modle;//模型

    bool isfar = false, isnear = false;

    //角色上下滑动获得的速度
    float speet = 10;
    /// <summary>
    /// Current z of this object. It starts at the far end of the range that Update holds its steps
    /// to.
    /// </summary>
    float distance = 22.89f;

    private Vector3 position = new Vector3(0, 0, 0);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isfar == true || isnear == true)
        {

            // Each step is 3 * deltaTime, e.g. 0.06 at 50 fps, so 22.89 becomes 22.83. The bound
            // is checked before stepping, so distance can end slightly past it.
            if (isfar == true && distance > 10.89f)
            {
                distance -= 3 * Time.deltaTime;
                isfar = false;
            }

            if (isnear == true && distance < 22.89f)
            {
                distance += 3 * Time.deltaTime;
                isnear = false;
            }

            Quaternion rotation = Quaternion.Euler(15, 180, 0);

            //拖动后坐标位置
            position = new Vector3(0, -12.5f, distance);


            transform.rotation = rotation;
            transform.position = position;
            // Both flags are cleared even when a limit blocked the step, so a request at the limit
            // only reapplies the fixed rotation and position.
            isfar = false;
            isnear = false;
        }

        movepos();
    }

    /// <summary>
    /// true asks for a step toward smaller z and false for a step toward larger z. The other flag
    /// is cleared so only one direction applies.
    /// </summary>
    public void FarAndNear(bool bol)
    {
        if (bol == true)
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

    void movepos()
    {

        // Female is chosen if both models exist. Modle keeps its last value when neither name is
        // found.
        if (GameObject.Find("Female") != null) //如果女模型加到场景中
        {
            Modle = GameObject.Find("Female");
        } 
        else if (GameObject.Find("Male") != null) //如果男模型加到场景中
        {
            Modle = GameObject.Find("Male");
        }


        //如果模型不为空
        if (Modle != null)
        {

            // ----------------- 角色上下滑动 ------------------
            float speet2 = 0;
            if (Input.touchCount == 1)
            {
                //触摸开始
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // fristPos is set only when the touch begins, so the drag direction is
                    // measured from that point, not from the previous frame.
                    fristPos = Input.GetTouch(0).position;
                }
                //拖动
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    twoPos = Input.GetTouch(0).position;
                    //射线判断是否触发人体节点
                    RaycastHit hit;
                    GameObject mainCamera = GameObject.Find("Main Camera");
                    Ray ray = mainCamera.camera.ScreenPointToRay(fristPos);
                    // The ray uses the touch start point, so a drag counts only if it began on the
                    // object named touchCollider.
                    if (Physics.Raycast(ray, out hit, float.PositiveInfinity) && hit.transform.name == "touchCollider")
                    {
                        //向上滑动
                        if (fristPos.y < twoPos.y)
                        {
                            // Upward moves stop once the model's screen y reaches 1.3 screen
                            // heights, e.g. 1404 px on a 1080 px screen.
                            if (Camera.main.WorldToScreenPoint(Modle.transform.position).y < Screen.height * 1.3f)
                            {
                                speet2 += speet;
                            }
                        }

                        //向下滑动
                        if (fristPos.y > twoPos.y)
                        {
                            // Downward moves stop at 1/3.3 of the screen height, about 327 px on a
                            // 1080 px screen.
                            if (Camera.main.WorldToScreenPoint(Modle.transform.position).y > Screen.height / 3.3f)
                            {
                                speet2 -= speet;
                            }
                        }

                        // speet2 is +10, -10 or 0, so the model moves along its local y by up to
                        // 10 * deltaTime, e.g. 0.2 units at 50 fps.
                        Modle.transform.Translate(0, speet2 * Time.deltaTime, 0);
                    }
                }
            }
        }
    }
}

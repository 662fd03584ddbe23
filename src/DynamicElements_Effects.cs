/*
 * Each button click moves a selection index through the prefab array and sets a spawn request.
 * Update then instantiates the selected prefab at the origin with no rotation, at most once every
 * 0.1 seconds.
 */
using UnityEngine;

public class DynamicElements_Effects : MonoBehaviour
{
    public GameObject[] createThis;
    public float cooldown = 0;
    private static Quaternion rotation = Quaternion.Euler(0, 0, 0);
    public static bool bolEffects = false;
    public int selected = 0;

    void OnGUI()
    {
        if (GUILayout.Button("1", GUILayout.Width(300)))
        {
            // Selected cycles 0 to 5: at 4 it becomes 5, and at 5 it wraps to 0. This means
            // createThis needs six entries.
            if (selected <= 4)
                selected = selected + 1;
            else
                selected = 0;
            bolEffects = true;
        }
    }

    void Update()
    {
        if (cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }
        Vector3 pos = new Vector3(0, 0, 0);
        Quaternion rot = rotation;

        // A click during cooldown stays pending until the cooldown runs out.
        if (bolEffects == true && cooldown <= 0)
        {
            Instantiate(createThis[selected], pos, rot);
            cooldown = 0.1f;
            bolEffects = false;
        }
    }
}

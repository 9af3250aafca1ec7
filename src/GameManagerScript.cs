/*
 * Spawns obstacles on timers at x = 3.7. Every two seconds it places one of three mountain prefabs
 * with a coin above it, and every five seconds a plane at a random height.
 */
using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Needs at least three prefabs, indexed 0 to 2 by SpawnMountain.
    /// </summary>
    public GameObject[] mountain;
    public GameObject coin;
    public GameObject plane;
    private float delayM, delayP;

    // Start is called before the first frame update
    void Start()
    {
        // Time.time runs on across scene loads, so the delays start from now.
        delayM = delayP = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        SpawnMountain();
        SpawnPlane();
    }

    void SpawnMountain()
    {
        if (Time.time > delayM)
        {
            // The integer Random.Range excludes its upper bound, so the case is 0, 1 or 2. Each
            // mountain has its own base and coin height; case 1 puts the coin 2.24 above the
            // mountain's origin.
            switch (Random.Range(0, 3))
            {
                case 0:
                    Instantiate(mountain[0], new Vector3(3.7f, -2.45f, 0f), Quaternion.identity);
                    Instantiate(coin, new Vector3(3.7f, 0.41f, 0f), Quaternion.identity);
                    break;
                case 1:
                    Instantiate(mountain[1], new Vector3(3.7f, -3.05f, 0f), Quaternion.identity);
                    Instantiate(coin, new Vector3(3.7f, -0.81f, 0f), Quaternion.identity);
                    break;
                case 2:
                    Instantiate(mountain[2], new Vector3(3.7f, -3.56f, 0f), Quaternion.identity);
                    Instantiate(coin, new Vector3(3.7f, -1.81f, 0f), Quaternion.identity);
                    break;
            }
            delayM = Time.time + 2f;
        }
    }

    void SpawnPlane()
    {
        if (Time.time > delayP)
        {
            // The upper bound 5 is excluded, so planes fly at heights 2, 3 or 4.
            int h = Random.Range(2, 5);
            Instantiate(plane, new Vector3(3.7f, h), Quaternion.identity);
            delayP = Time.time + 5f;
        }
    }
}

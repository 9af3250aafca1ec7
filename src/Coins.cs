using UnityEngine;

public class Coins : MonoBehaviour
{
    private float delay;
    private bool isNarrow;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Time.time stops while timeScale is 0, so coins hold still on the start page.
        if (Time.time > delay)
        {
            RotateCoin();
            delay = Time.time + 1f;
        }
    }

    /// <summary>
    /// Switches width between 0.06 and 0.04 each second to fake a spin.
    /// </summary>
    void RotateCoin()
    {
        if (isNarrow)
        {
            transform.localScale = new Vector3(0.06f, 0.06f, 0f);
            isNarrow = false;
        }
        else
        {
            transform.localScale = new Vector3(0.04f, 0.06f, 0f);
            isNarrow = true;
        }
    }
}

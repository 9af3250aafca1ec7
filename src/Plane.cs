using UnityEngine;

public class Plane : MonoBehaviour
{
    private float speed;

    // Start is called before the first frame update
    void Start()
    {
        speed = 0.03f;
        FindObjectOfType<AudioManager>().Play("Plane");
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 0.03 units a frame, three times as fast as a mountain.
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(-6.0f, transform.position.y, 0f), speed);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Limit")
        {
            Destroy(gameObject);
        }
    }
}

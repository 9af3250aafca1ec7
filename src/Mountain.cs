using UnityEngine;

public class Mountain : MonoBehaviour
{
	private float speed;
	
	// Start is called before the first frame update
    void Start()
    {
    	speed = 0.01f;
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 0.01 units a frame toward x = -6 at a fixed height. The Limit collider removes it.
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(-6.0f, transform.position.y, 0), speed);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Limit")
        {
        	Destroy(gameObject);
        }
    }
}

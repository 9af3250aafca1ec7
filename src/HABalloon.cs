/*
 * Controls the player balloon. A tap or the up arrow gives an upward impulse while time runs,
 * gravity is zeroed while time is paused, and colliders stay off for the first three seconds.
 * Hitting a mountain or plane ends the run through UIManager and reports the score and
 * achievements; coins add a point.
 */
using UnityEngine;

public class HABalloon : MonoBehaviour
{
    public GameObject explosion;
    private bool canfly;
    private float delay;

    // Start is called before the first frame update
    void Start()
    {
        canfly = true;
        // Gives three untouchable seconds after each spawn, including a balloon spawned by
        // StartHere.
        delay = 3 + Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        CheckGravity();

        if (Input.GetKeyDown(KeyCode.UpArrow) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            if (canfly)
            {
                // Blocks thrust on the start page, where SetUp has set timeScale to 0.
                if (Time.timeScale == 1)
                    GetComponent<Rigidbody2D>().AddForce(new Vector3(0, 1f, 0), ForceMode2D.Impulse);
            }
        }

        if (Time.time < delay)
        {
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
        }
        else
        {
            GetComponent<BoxCollider2D>().enabled = true;
            GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    private void CheckGravity()
    {
        if(Time.timeScale == 0)
            GetComponent<Rigidbody2D>().gravityScale = 0;
        else
            GetComponent<Rigidbody2D>().gravityScale = 0.1f;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // On a mountain the balloon drops for 2 seconds without thrust before removal. Score and
        // achievements are reported once, on the same frame.
        if(canfly && col.gameObject.tag == "Mountain")
        {
            canfly = false;
            Destroy(gameObject, 2f);
            UIManager.instance.isPlayer = false;
            UIManager.AddScoreToLeaderBoard(GPGSIds.leaderboard_high_score, UIManager.instance.points);
            UIManager.IncrementAchievement(GPGSIds.achievement_pilot, 10);
            GoldenBalloon();
            FindObjectOfType<AudioManager>().Play("Grounded");
        }

        // A plane hit destroys both objects at once and leaves an explosion at the balloon's
        // position.
        if(canfly && col.gameObject.tag == "Plane")
        {
            Destroy(gameObject);
            Destroy(col.gameObject);
            Instantiate(explosion, transform.position, Quaternion.identity);
            UIManager.instance.isPlayer = false;
            UIManager.AddScoreToLeaderBoard(GPGSIds.leaderboard_high_score, UIManager.instance.points);
            UIManager.IncrementAchievement(GPGSIds.achievement_pilot, 10);
            GoldenBalloon();
            FindObjectOfType<AudioManager>().Play("Blast");
        }

        // Coins are still collected after canfly is cleared, during the two-second fall.
        if(col.gameObject.tag == "Coin")
        {
            UIManager.instance.points++;
            Destroy(col.gameObject);
            FindObjectOfType<AudioManager>().Play("Coin");
        }
    }

    private void GoldenBalloon()
    {
        // Only runs ending with at least 11 points count toward the golden balloon achievement.
        if(UIManager.instance.points > 10)
        {
            UIManager.IncrementAchievement(GPGSIds.achievement_golden_balloon, 5);
        }
    }
}

/*
 * Removes its object about one second after its first physics step.
 */
using UnityEngine;

public class Explosion_Destroy : MonoBehaviour
{
    void FixedUpdate()
    {
        Destroy(gameObject, 1f);
    }
}

/*
 * Destroys its own GameObject the set number of seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    [SerializeField] private float seconds;

    void Start()
    {
        Destroy(gameObject, seconds);
    }
}

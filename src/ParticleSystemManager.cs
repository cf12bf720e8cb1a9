/*
 * Each call spawns a bubble at pos with a random rotation under this transform: prefab 1 one time
 * in five, otherwise prefab 0.
 */
using UnityEngine;

public class ParticleSystemManager : MonoBehaviour
{
    [SerializeField] private GameObject[] bubblePrefab;

    public void SpawnParticle(Vector3 pos)
    {
        if (Random.Range(0, 5) == 0)
        {
            Instantiate(bubblePrefab[1], pos, Random.rotation, transform);
        }
        else
        {
            Instantiate(bubblePrefab[0], pos, Random.rotation, transform);
        }
    }
}

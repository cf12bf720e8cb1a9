/*
 * Counts down cooldown seconds from each enable, then disables itself. Every disable calls the
 * assigned Tentacle's EndCooldown to make it usable again.
 */
using UnityEngine;

public class TentacleCooldown : MonoBehaviour
{
    public Tentacle Tentacle;
    [SerializeField] private float cooldown;

    private float timer;

    private void OnEnable()
    {
        timer = cooldown;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0f)
        {
            enabled = false;
        }
    }

    private void OnDisable()
    {
        Tentacle.EndCooldown();
    }
}

/*
 * A tentacle's projectile flies out along its right vector and turns back at half its lifetime or
 * when it strikes an enemy. It is destroyed after time seconds or when its tentacle catches it.
 * Die then starts the tentacle's cooldown after a miss, or frees the tentacle at once after a hit.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private float time;

    // REF
    [HideInInspector] public Tentacle Tentacle;
    private Rigidbody2D rb;
    private float timer;
    [HideInInspector] public bool Reversed;
    [HideInInspector] public bool HitEnemy;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Launches at the speed set by SetMissile, which runs earlier, right after Instantiate.
        rb.velocity = transform.right * speed;
        timer = 0f;
        Reversed = false;

        Invoke("Die", time);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Enemy>() != null)
        {
            if (!Reversed)
            {
                ReverseMovement();
            }

            HitEnemy = true;
        }
    }

    private void Update()
    {
        if (!Reversed)
        {
            timer += Time.deltaTime;
            if (timer >= time / 2f)
            {
                ReverseMovement();
            }
        }
    }

    public void SetMissile(float range, Tentacle inTentacle)
    {
        // Going out and back within time seconds covers twice range. For example, range 3 and time
        // 1.5 give speed 4, which reaches 3 units at 0.75 s.
        speed = 2 * range / time;
        Tentacle = inTentacle;
    }

    private void ReverseMovement()
    {
        rb.velocity = Vector3.ClampMagnitude(-rb.velocity * speed, speed);
        Reversed = true;
    }

    public void Die()
    {
        if (!HitEnemy)
        {
            Tentacle.StartCooldown();
        }
        else
        {
            Tentacle.EndCooldown();
        }

        Destroy(gameObject);
    }
}

/*
 * An enemy drifts left at its level's speed and loses one health for each Missile collision. At
 * zero or below it reports its points, position and type to OctopusGame, then destroys itself.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] private int health;
    [SerializeField] private float speed;
    [SerializeField] private int points;

    [SerializeField] private int enemyType;
    // Ref
    private AudioSource audioSource;
    private Rigidbody2D rb;
    private OctopusGame game;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Uses the speed from SetEnemy, which the spawner calls right after Instantiate and so
        // before Start.
        rb.velocity = -transform.right * speed;
        audioSource = GetComponent<AudioSource>();

        audioSource.pitch = 1f + Random.Range(-0.1f, 0.1f);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Missile>() != null)
        {
            health--;
        }

        if (health <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        // enemyType indexes OctopusGame's enemy sound array, so it must be a valid index there.
        game.Killed(points, transform.position, enemyType);
        Destroy(gameObject);
    }


    public void SetEnemy(OctopusGame inGame, LevelData data)
    {
        speed = data.Speed;
        game = inGame;
    }
}

/*
 * Places enemy prefabs under this transform at random offsets within ±deltaX and ±deltaY. A level
 * start brings a batch of InitialSpawn enemies, a request brings a batch of ExtraSpawn, and a
 * timer brings single enemies. Counts, wait times and enemy speed all come from the LevelData held
 * in data, so data must be set before Start runs.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private float regularInterval;
    [SerializeField] private float deltaInterval;
    [SerializeField] private float deltaY;
    [SerializeField] private float deltaX;
    [SerializeField] private int initialSpawn;
    [SerializeField] private GameObject[] enemyPrefabs;

    [SerializeField] private OctopusGame game;

    private float timer;
    private LevelData data;
    
    // Start is called before the first frame update
    void Start()
    {
        // A fixed seed makes Unity's shared random sequence start the same way on every run.
        Random.InitState(25012019);

        SpawnEnemies(data);
        ResetTimer();
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0f)
        {
            // Timed spawns are compared against the world origin rather than against earlier
            // enemies.
            SpawnEnemy(Vector3.zero);
            ResetTimer();
        }
    }


    public void SpawnEnemies(LevelData inData)
    {
        data = inData;
        Vector3 lastPos = GetSpawnPos();

        for (int i = 0; i < data.InitialSpawn; i++)
        {
            // Each enemy in the batch is kept apart from the one placed just before it.
            lastPos = SpawnEnemy(lastPos);
        }
    }

    private Vector3 GetSpawnPos()
    {
        return transform.position + Vector3.up * Random.Range(-deltaY, deltaY)
                    + Vector3.right * Random.Range(-deltaX, deltaX);
    }

    public void SpawnEnemiesExtra(LevelData inData)
    {
        data = inData;
        Vector3 lastPos = GetSpawnPos();

        for (int i = 0; i < data.ExtraSpawn; i++)
        {
            SpawnEnemy(lastPos);
        }
    }

    private Vector3 SpawnEnemy(Vector3 lastPos)
    {
        Vector3 pos = GetSpawnPos();
        // A position closer than one unit to the previous one on an axis is pushed one unit
        // further in a random direction. For example, last x 2.0 and new x 2.4 gives 3.4 or 1.4; y
        // is kept inside -deltaY..deltaY.
        if (Mathf.Abs(pos.x - lastPos.x) < 1f)
        {
            if (Random.Range(0, 2) == 0)
            {
                pos.x++;
            }
            else
            {
                pos.x--;
            }
        }

        if (Mathf.Abs(pos.y - lastPos.y) < 1f)
        {
            if (Random.Range(0, 2) == 0)
            {
                pos.y = Mathf.Min(deltaY, pos.y + 1f);
            }
            else
            {
                pos.y = Mathf.Max(-deltaY, pos.y - 1f);
            }
        }

        GameObject newEnemy = Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)], transform);
        newEnemy.transform.position = pos;
        newEnemy.GetComponent<Enemy>().SetEnemy(game, data);

        return pos;
    }

    private void ResetTimer()
    {
        // For example, Delay 2 and Delta 1 give a wait of 2 to 3 seconds.
        timer = data.Delay + Random.Range(0f, data.Delta);
    }


    public void SetData(LevelData inData)
    {
        data = inData;
    }
}

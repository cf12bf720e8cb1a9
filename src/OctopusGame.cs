/*
 * Runs one play session: it keeps the current GameState and pushes each change to every
 * ActiveOnGameState so screens show or hide, and it tracks level, score and kills. Each enemy
 * death arrives through Killed, which plays feedback, adds score, raises the level, asks
 * EnemySpawner for more enemies and briefly freezes time. An enemy touching this object's trigger
 * loses the run, and the level reaching the table length wins it. A score that earns a leaderboard
 * slot goes first to the Leaderboard state, where ShowTable stores the name and CloseLeaderboard
 * finishes with the saved outcome.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;
using TMPro;

public enum GameState
{
    Menu,
    Prepare,
    Game,
    GameOver,
    GameWon,
    Leaderboard
}

public class OctopusGame : MonoBehaviour
{
    [SerializeField] private GameState state;
    [SerializeField] private ActiveOnGameState[] activeOnState;
    [SerializeField] private HUD headsUpDisplay;
    [SerializeField] private LevelsSO levels;
    [SerializeField] private EnemySpawner spawner;
    [SerializeField] private Vector3 camShakeVel;
    [SerializeField] private ParticleSystemManager particles;
    [SerializeField] private AudioSource whipHit;
    [SerializeField] private AudioSource[] enemiesAudioSource;
    [SerializeField] private AudioSource victoryAudio;
    [SerializeField] private AudioSource defeatAudio;
    [SerializeField] private ScoreManager scoreManager;
    [SerializeField] private TMP_InputField nameInput;

    /// <summary>
    /// When true, Awake erases all PlayerPrefs, including the leaderboard that ScoreManager stores
    /// there.
    /// </summary>
    public bool ResetPlayerPrefs = true;

    // Ref
    private CinemachineImpulseSource camShakeSource;
    
    
    // Stats
    private int level; public int Level { get { return level; } }
    private int score; public int Score { get { return score; } }
    private int killsInLevel;
    private int extraKills;

    // Auxiliars
    private bool paused;
    private float timer;
    /// <summary>
    /// Holds the leaderboard slot from IsRecordScore, or -1 when the score does not qualify;
    /// ShowTable inserts the name at this index.
    /// </summary>
    private int recordBeat;
    /// <summary>
    /// Remembers whether the run was lost or won while the leaderboard is open, for
    /// CloseLeaderboard.
    /// </summary>
    private bool lost;

    private void Awake()
    {
        if (ResetPlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
    }

    private void Start()
    {
        camShakeSource = GetComponent<CinemachineImpulseSource>();

        for (int i = 0; i < activeOnState.Length; i++)
        {
            activeOnState[i].GameStateChanged(state);
        }

        GameSetUp();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Enemy>())
        {
            recordBeat = scoreManager.IsRecordScore(score);

            if (recordBeat < 0)
            {
                defeatAudio.Play();
                LostGame();
            }
            else
            {
                lost = true;
                ShowRecordScore();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (paused)
        {
            // Unscaled time is needed because deltaTime is zero while Killed holds timeScale at 0;
            // play resumes after just over 0.01 s of real time.
            timer += Time.unscaledDeltaTime;

            if (timer > 0.01f)
            {
                Time.timeScale = 1f;
                paused = false;
            }
        }
    }

    public void StartGame()
    {
        if (state == GameState.Menu)
        {
            state = GameState.Game;

            for (int i = 0; i < activeOnState.Length; i++)
            {
                activeOnState[i].GameStateChanged(state);
            }

            headsUpDisplay.SetLevel(level);
            headsUpDisplay.SetScore(score);
        }
        else if (state == GameState.GameOver || state == GameState.GameWon)
        {
            // Reloading the active scene resets all state for a new run; calls in any other state
            // are ignored.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public void Killed(int inPoints, Vector3 pos, int type)
    {
        enemiesAudioSource[type].pitch = 1f - Random.Range(-0.1f, 0.1f);
        enemiesAudioSource[type].PlayOneShot(enemiesAudioSource[type].clip);
        whipHit.pitch = 1f - Random.Range(-0.1f, 0.1f);
        whipHit.PlayOneShot(whipHit.clip);

        particles.SpawnParticle(pos);
        camShakeSource.GenerateImpulseAt(pos, camShakeVel);
        killsInLevel++;
        extraKills++;
        // Uses the already incremented kill count. For example, 10 points at level 2 on the third
        // kill of the level add 20 + 6 = 26.
        score += inPoints * level + 2 * killsInLevel;

        // Row level-1 belongs to the current level, and the level rises on kill KillsToLevelUp +
        // 1. An extra batch is only considered on a kill that did not raise the level.
        if (killsInLevel > levels.Levels[level-1].KillsToLevelUp)
        {
            level++;
            killsInLevel = 0;
            extraKills = 0;

            // Reaching the table length ends the game, and the return skips the HUD update and the
            // time freeze.
            if (level >= levels.Levels.Length)
            {
                recordBeat = scoreManager.IsRecordScore(score);

                if (recordBeat < 0)
                {
                    victoryAudio.Play();
                    WonGame();
                }
                else
                {
                    lost = false;
                    ShowRecordScore();
                }

                return;
            }
            else
            {
                // level has already been raised, so this spawns the new level's first batch.
                spawner.SpawnEnemies(levels.Levels[level - 1]);
            }
        }
        else if (extraKills > levels.Levels[level - 1].KillsToExtra)
        {
            spawner.SpawnEnemiesExtra(levels.Levels[level - 1]);
            extraKills = 0;
        }

        headsUpDisplay.SetLevel(level);
        headsUpDisplay.SetScore(score);

        timer = 0f;
        // Stops time on each kill; Update restores timeScale 1 after a short real-time delay.
        Time.timeScale = 0f;
        paused = true;
    }

    private void WonGame()
    {
        state = GameState.GameWon;

        for (int i = 0; i < activeOnState.Length; i++)
        {
            activeOnState[i].GameStateChanged(state);
        }
    }

    private void LostGame()
    {
        state = GameState.GameOver;

        for (int i = 0; i < activeOnState.Length; i++)
        {
            activeOnState[i].GameStateChanged(state);
        }
    }

    private void GameSetUp()
    {
        // The level starts at 1, so the spawner gets row 0.
        level = 1;
        score = 0;
        headsUpDisplay.SetScore(score);
        headsUpDisplay.SetLevel(level);
        spawner.SetData(levels.Levels[level - 1]);
        timer = 0f;
    }

    public void ShowRecordScore()
    {
        state = GameState.Leaderboard;

        for (int i = 0; i < activeOnState.Length; i++)
        {
            activeOnState[i].GameStateChanged(state);
        }
    }

    public void ShowTable()
    {
        scoreManager.SetNewRecord(nameInput.text, score, recordBeat);
        scoreManager.SetRecordTable();
    }

    public void CloseLeaderboard()
    {
        if (lost)
        {
            defeatAudio.Play();
            LostGame();
        }
        else
        {
            victoryAudio.Play();
            WonGame();
        }
    }
}

using UnityEngine;

public class PrepareScreen : MonoBehaviour
{
    [SerializeField] private OctopusGame og;
    [SerializeField] private float time;

    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= time)
        {
            timer = 0f;
            og.StartGame();
        }
    }
}

using UnityEngine;
using TMPro;

public class EndGameScreen : MonoBehaviour
{
    [SerializeField]
    private OctopusGame game;

    [SerializeField]
    private TextMeshProUGUI score;

    // Start is called before the first frame update
    void Start()
    {
        // Reads the level and score once, in Start, so it shows the values from the moment the
        // screen first becomes active.
        score.text = string.Format("Level: {0} \nScore: {1}", game.Level, game.Score);
    }
}

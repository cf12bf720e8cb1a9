/*
 * Writes the given total score and level number into two TextMeshPro labels as "Score: n" and
 * "Level: n".
 */
using UnityEngine;
using TMPro;

public class HUD : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI score;
    [SerializeField] private TextMeshProUGUI level;

    public void SetScore(int inTotalScore)
    {
        score.text = string.Format("Score: {0}", inTotalScore);
    }

    public void SetLevel(int inLevel)
    {
        level.text = string.Format("Level: {0}", inLevel);
    }

}

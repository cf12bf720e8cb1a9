/*
 * Keeps a leaderboard of names and points in PlayerPrefs under the keys P{i}Name and P{i}Points,
 * ordered from the highest score down. IsRecordScore finds where a score would rank, SetNewRecord
 * inserts it there and saves, and SetRecordTable copies the entries into the label arrays. Those
 * arrays need one label per entry.
 */
using UnityEngine;
using TMPro;

public struct Score
{
    public string Name;
    public int Points;
}

public class ScoreManager : MonoBehaviour
{
    // References
    [SerializeField] private TextMeshProUGUI[] names;
    [SerializeField] private TextMeshProUGUI[] points;

    [SerializeField] private int scoreQty = 10;
    private Score[] scores;

    void Awake()
    {
        scores = new Score[10];
        // On first use, writes scoreQty default entries named AAA with 0 points.
        if (!PlayerPrefs.HasKey("P1Name"))
        {
            for (int i = 0; i < scoreQty; i++)
            {
                PlayerPrefs.SetString(string.Format("P{0}Name", i), "AAA");
                PlayerPrefs.SetInt(string.Format("P{0}Points", i), 0);
            }
        }

        for (int i = 0; i < scores.Length; i++)
        {
            scores[i].Name = PlayerPrefs.GetString(string.Format("P{0}Name", i));
            scores[i].Points = PlayerPrefs.GetInt(string.Format("P{0}Points", i));
        }
    }

    public int IsRecordScore(int score)
    {
        for (int i = 0; i < scores.Length; i++)
        {
            // Ties count as a record. For example, with points 50, 30, 0, a score of 30 returns 1.
            if (score >= scores[i].Points) return i;
        }

        return -1;
    }

    public void SetNewRecord(string name, int points, int index)
    {
        string carryName = scores[index].Name;
        int carryScore = scores[index].Points;

        scores[index].Name = name;
        scores[index].Points = points;

        // Shifts each later entry down one slot, so the last entry drops off the table.
        for (int i = index + 1; i < scores.Length; i++)
        {
            string tempName = scores[i].Name;
            int tempScore = scores[i].Points;

            scores[i].Name = carryName;
            scores[i].Points = carryScore;


            carryName = tempName;
            carryScore = tempScore;
        }


        Save();
    }

    public void SetRecordTable()
    {
        for (int i = 0; i < scores.Length; i++)
        {
            names[i].text = "Name: " + scores[i].Name;
            points[i].text = string.Format("Score: {0}", scores[i].Points);
        }
    }

    private void Save()
    {
        for (int i = 0; i < scoreQty; i++)
        {
            PlayerPrefs.SetString(string.Format("P{0}Name", i), scores[i].Name);
            PlayerPrefs.SetInt(string.Format("P{0}Points", i), scores[i].Points);
        }
    }
}

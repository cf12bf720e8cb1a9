/*
 * Holds one LevelData row per level in a ScriptableObject asset. OctopusGame reads row level-1 and
 * declares victory once level reaches the array length.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelData
{
    public float Delay;
    public float Delta;
    public int InitialSpawn;
    public int ExtraSpawn;
    public int KillsToExtra;
    public int KillsToLevelUp;
    public float Speed;
}

[CreateAssetMenu(fileName = "Levels", menuName = "Levels/New levels table")]
public class LevelsSO : ScriptableObject
{
    public LevelData[] Levels;
}

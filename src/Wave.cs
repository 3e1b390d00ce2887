/*
 * Serializable settings for one wave: its mode, action and facing transforms, item manager, enemy
 * spawn points, defending points, description, and win and lose trigger names.
 */
using UnityEngine;



[System.Serializable]
public class Wave
{
	public WaveMode Mode;
	public Transform ActionPosition;
    public Transform FacingDirection;
    public ak_ItemManager ItemManager;
    public ak_EnemySpawnPoint[] SpawnPoints;
    public Transform[] DefendingPoints;
    public string WaveDesc;
    public string win_trigger;
    public string lose_trigger;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arena: the player's spawn point, the enemies' spawn points and the pickup spawn points.
/// </summary>
public class Level : MonoBehaviour
{
    public GameObject TimeAttackItemSpawns;
    public bool allowSpawningAbovePlayer;

    [SerializeField]
    private Transform _spawnP1;

    [SerializeField]
    private Transform[] _enemySpawns;

    public Vector3 SpawnPositionP1
    {
        get { return _spawnP1.position; }
    }

    /// <summary>
    /// Every enemy spawn point. The caller checks which of them no car is blocking.
    /// </summary>
    public List<Vector3> GetFreeSpawnPositions()
    {
        List<Vector3> positions = new List<Vector3>();
        foreach (Transform spawn in _enemySpawns)
        {
            positions.Add(spawn.position);
        }
        return positions;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns enemies from its prefabs at and around its own place, and keeps them so that the wave
/// manager can count the ones not yet destroyed.
/// </summary>
public class EntitySpawner : MonoBehaviour
{
    public GameObject[] enemyPrefabs;
    public float spawnRadius = 2f;
    private List<GameObject> spawned = new List<GameObject>();

    public void Spawn(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            Vector3 offset = new Vector3(Random.Range(-spawnRadius, spawnRadius), Random.Range(-spawnRadius, spawnRadius), 0);
            spawned.Add(Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)], transform.position + offset, Quaternion.identity));
        }
    }

    public int GetEnemiesLeft()
    {
        spawned.RemoveAll(enemy => enemy == null);
        return spawned.Count;
    }

    public void Reset()
    {
        foreach (GameObject enemy in spawned)
        {
            Destroy(enemy);
        }
        spawned.Clear();
    }
}

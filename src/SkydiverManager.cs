/*
 * Spawns nine divers at random spots on the plane y 0 and keeps the live ones in a list.
 * FormationManager hands out targets by the order of this list. Removing a diver costs the player
 * a life.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkydiverManager : MonoBehaviour
{
    public GameObject skydiverPrefab;

    GameMaster gameMaster;

    List<Skydiver> skydivers;

    public List<Skydiver> Skydivers { get { return skydivers; } }

    void Start()
    {
        gameMaster = FindObjectOfType<GameMaster>();
        skydivers = new List<Skydiver>();

        AddSkydivers(9);
    }

    void AddSkydivers(int number)
    {
        for (int i = 0; i < number; i++)
        {
            GameObject skydiver = Instantiate(skydiverPrefab);
            // Spawning stops, after logging, at the first prefab that lacks a Skydiver component.
            if (skydiver.GetComponent<Skydiver>() == null)
            {
                Debug.LogError("Can't find a Skydiver script!");
                return;
            }
            float spawnX = Random.Range(-6, 7);
            float spawnZ = Random.Range(-6, 7);
            skydiver.transform.position = new Vector3(spawnX, 0, spawnZ);
            skydivers.Add(skydiver.GetComponent<Skydiver>());
            skydiver.GetComponent<Skydiver>().skydiverManager = this;
        }
    }

    public void RemoveSkydiver(Skydiver skydiver)
    {
        // Later divers move down one index, so the next commit gives them different formation
        // slots.
        skydivers.Remove(skydiver);
        gameMaster.RemovePlayerLife();
    }

    public int SkyDiverCount()
    {
        return skydivers.Count;
    }
}

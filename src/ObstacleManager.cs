/*
 * Spawns a random obstacle every four seconds, moves each one up one unit per physics step and
 * destroys it at the camera's height. The two oldest obstacles in the list get formation previews
 * in two colours while below height 0. Their previews are scored and removed once they pass 0.1.
 * Spawning stops when GameMaster raises OnGameOver.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public Color firstPreviewColor;
    public Color secondPreviewColor;

    List<GameObject> activeObstacles;
    float fallSpeed = 1f;
    float spawnTimer;
    float spawnFrequency = 4f;
    float spawnPosY;
    float despawnPosY;

    GameObject[] obstaclePrefabs;

    bool gameOver;

    void Start()
    {
        activeObstacles = new List<GameObject>();

        // Any prefab in the Resources folder Obstacles/9 can be picked.
        obstaclePrefabs = Resources.LoadAll<GameObject>("Obstacles/9");

        spawnPosY = GameObject.Find("ObstacleSpawnPoint").transform.position.y;
        despawnPosY = Camera.main.transform.position.y;
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
        // calling a disabled or destroyed manager, for instance after a scene reload.
        GameMaster.OnGameOver += GameOver;
    }

    private void OnDisable()
    {
        GameMaster.OnGameOver -= GameOver;
    }

    private void GameOver()
    {
        gameOver = true;
    }

    void SpawnNewObstacle()
    {
        if (gameOver)
            return;

        int prefabIndex = UnityEngine.Random.Range(0, obstaclePrefabs.Length);
        GameObject newObstacle = Instantiate(obstaclePrefabs[prefabIndex]);
        // Gives whole values from -12 to 12 on x and from -8 to 8 on z, since the upper bounds are
        // excluded.
        float spawnPosX = UnityEngine.Random.Range(-12, 13);
        float spawnPosZ = UnityEngine.Random.Range(-8, 9);
        newObstacle.transform.position = new Vector3(spawnPosX, spawnPosY, spawnPosZ);
        activeObstacles.Add(newObstacle);
    }

    void DespawnObstacle(GameObject obstacle)
    {
        activeObstacles.Remove(obstacle);
        Destroy(obstacle);
    }

    private void FixedUpdate()
    {
        // Backwards, so despawning an obstacle skips none of the others.
        for (int i = activeObstacles.Count - 1; i >= 0; i--)
        {
            activeObstacles[i].transform.Translate(Vector3.up * fallSpeed);
            if (activeObstacles[i].transform.position.y >= despawnPosY)
            {
                DespawnObstacle(activeObstacles[i]);
            }
        }

        // The timer starts at zero, so the first obstacle spawns on the first physics step.
        if (spawnTimer > 0)
        {
            spawnTimer -= Time.deltaTime;
        }
        else
        {
            SpawnNewObstacle();
            spawnTimer = spawnFrequency;
        }

        if (activeObstacles.Count > 0)
        {
            if (!activeObstacles[0].GetComponent<Obstacle>().HasPreview())
            {
                // Because of the two thresholds, an obstacle that has been scored, and so sits
                // above 0.1, never gets a second preview.
                if (activeObstacles[0].transform.position.y < 0f)
                    activeObstacles[0].GetComponent<Obstacle>().SpawnPreview(firstPreviewColor);
            }
            else
            {
                if (activeObstacles[0].transform.position.y > 0.1f)
                    activeObstacles[0].GetComponent<Obstacle>().DestroyPreview();
            }

            if (activeObstacles.Count > 1)
            {
                if (!activeObstacles[1].GetComponent<Obstacle>().HasPreview())
                {
                    if (activeObstacles[1].transform.position.y < 0f)
                        activeObstacles[1].GetComponent<Obstacle>().SpawnPreview(secondPreviewColor);
                }
                else
                {
                    if (activeObstacles[1].transform.position.y > 0.1f)
                        activeObstacles[1].GetComponent<Obstacle>().DestroyPreview();
                }
            }
        }
    }
}

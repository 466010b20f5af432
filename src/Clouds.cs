/*
 * Spawns cloud prefabs far below and moves them up frame by frame, fading each in when it spawns.
 * Once a cloud rises past a set height, it fades out and is destroyed. Update both advances the
 * clouds and runs a spawn timer that fires every one to three seconds, the first time on the
 * opening frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clouds: MonoBehaviour
{
    public GameObject cloudPrefab;

    List<GameObject> activeClouds;

    private float fallSpeed = 1f;
    private float spawnPosY;
    private float despawnPosY;
    private float spawnTimer;
    private Vector2 textureOffset;

    void Start()
    {
        activeClouds = new List<GameObject>(); 
        // Clouds start 550 units below the height at which they begin to fade out.
        spawnPosY = -600f;
        despawnPosY = -50;
    }
    void SpawnNewCloud()
    {
        GameObject cloud = Instantiate(cloudPrefab);
        // The integer overload gives whole values from -10 to 10, since 11 is excluded.
        float spawnX = Random.Range(-10, 11);
        float spawnZ = Random.Range(-10, 11);
        cloud.transform.position = new Vector3(spawnX, spawnPosY, spawnZ);
        cloud.transform.SetParent(transform);

        // The offset drifts by up to 0.2 per axis with each new cloud, so successive clouds show
        // shifted parts of the texture.
        textureOffset.y += Random.Range(-0.2f, 0.2f);
        textureOffset.x += Random.Range(-0.2f, 0.2f);
        cloud.GetComponentInChildren<Renderer>().material.SetTextureOffset("_MainTex", textureOffset);

        activeClouds.Add(cloud);
        StartCoroutine(FadeIn(cloud.GetComponentInChildren<Renderer>()));
    }

    private void Update()
    {
        // Backwards, so removing a cloud skips none of the others.
        for (int i = activeClouds.Count - 1; i >= 0; i--)
        {
            activeClouds[i].transform.Translate(Vector3.up * fallSpeed);
            if (activeClouds[i].transform.position.y >= despawnPosY)
            {
                // The fade-out coroutine keeps moving the cloud, so dropping it from the list here
                // doesn't freeze it in place.
                StartCoroutine(FadeOut(activeClouds[i]));
                activeClouds.Remove(activeClouds[i]);
            }
        }

        if(spawnTimer > 0f)
        {
            spawnTimer -= Time.deltaTime;
        }
        else
        {
            SpawnNewCloud();
            spawnTimer = Random.Range(1f, 3f);
        }
    }

    IEnumerator FadeIn(Renderer r)
    {
        float alpha = 0f;

        while(alpha < 1f)
        {
            // At 0.2 alpha per second the fade-in takes about five seconds, while the fade-out
            // below takes about one.
            alpha += Time.deltaTime * 0.2f;
            r.material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
            yield return null;
        }
        yield return true;
    }

    IEnumerator FadeOut(GameObject cloud)
    {
        float alpha = 1f;

        while (alpha > 0f)
        {
            alpha -= Time.deltaTime;
            cloud.GetComponentInChildren<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
            cloud.transform.Translate(Vector3.up * fallSpeed);
            yield return null;
        }

        Destroy(cloud);

        yield return true;
    }
}

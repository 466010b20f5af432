/*
 * Loads the game or quits through the menu buttons, and slowly rocks the menu's diver model using
 * Perlin noise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour
{
    public GameObject skydiver;

    float angleScale = 20f;

    public void StartGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void Quit()
    {
        Application.Quit();
    }

    private void Update()
    {
        // Each axis samples noise at its own fixed x as time passes; centring on zero and scaling
        // by 20 gives roughly ±10 degrees.
        float x = (Mathf.PerlinNoise(0.5f, Time.time) - 0.5f) * angleScale;
        float y = (Mathf.PerlinNoise(0.1f, Time.time) - 0.5f) * angleScale;
        float z = (Mathf.PerlinNoise(0.7f, Time.time) - 0.5f) * angleScale;

        skydiver.transform.rotation = Quaternion.Euler(new Vector3(x, y, z));
    }
}

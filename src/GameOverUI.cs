/*
 * Each time the panel is enabled, shows the final score read from GameMaster at that moment; the
 * restart button reloads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    public Text finalScoreText;

    private void OnEnable()
    {
        int score = FindObjectOfType<GameMaster>().GetPlayerScore();

        finalScoreText.text = "Final Score : " + score.ToString();
    }
    public void Restart()
    {
        SceneManager.LoadScene("Game");
    }

}

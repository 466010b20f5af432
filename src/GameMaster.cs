/*
 * Keeps the score and the life count and shows the score on the HUD. When lives run out, it ends
 * the game by showing the game-over panel, playing its cue and raising the static OnGameOver
 * event. After that, score changes are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMaster : MonoBehaviour
{
    public delegate void cbGameOver();
    public static event cbGameOver OnGameOver;

    int playerScore;
    /// <summary>
    /// With one life, the first diver lost ends the game.
    /// </summary>
    int playerLives = 1;
    public Text playerScoreHUD; 
    public GameObject gameOverUI;

    bool gameOver;

    AudioManager audioManager;
    SkydiverManager skydiveManager;
    private void OnEnable()
    {
        skydiveManager = FindObjectOfType<SkydiverManager>();
        audioManager = FindObjectOfType<AudioManager>();
    }
    void UpdateHUD()
    {
        string score = "Score : " + playerScore.ToString();
        playerScoreHUD.text = score;
    }

    public void AddPlayerScore(int value)
    {
        if (gameOver)
            return;
        playerScore += value;
        audioManager.PlaySuccess();
        UpdateHUD();
    }
    public void ReducePlayerScore(int value)
    {
        if (gameOver)
            return;
        // Nothing stops the score from going below zero.
        playerScore -= value;
        audioManager.PlayFail();
        UpdateHUD();
    }
    public int GetPlayerScore()
    {
        return playerScore;
    }

    public void RemovePlayerLife()
    {
        playerLives--;
        // The gameOver check makes the ending run only once, even if more lives are lost.
        if(playerLives <= 0 && !gameOver)
        {
            Debug.Log("GAME OVER!");
            gameOver = true;
            gameOverUI.SetActive(true);
            audioManager.PlayGameOver();
            OnGameOver();
        }
    }

}

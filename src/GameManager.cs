/*
 * Menu button handlers. Start loads MainScene, exit quits, and restart resets the static
 * GameController state and the time scale before reloading MainScene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public void StartGame()
    {
        SceneManager.LoadScene("MainScene");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void RestartGame()
    {
        GameController.time = 120;
        GameController.speed = 5;
        GameController.winCount = UnityEngine.Random.Range(5, 8);
        GameController.boxesCount = 0;
        SceneManager.LoadScene("MainScene");
        Time.timeScale = 1;
    }
}

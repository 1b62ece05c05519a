using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// The level's HUD and its complete and fail panels.
/// </summary>
public class UIGame : MonoBehaviour
{
    /// <summary>On while the level plays; off once a complete or fail panel shows.</summary>
    public static bool DrawOnGUI = true;

    public Text enemyLeftText;
    public Slider progressSlider;
    public Text scoreText;
    public Text timeText;
    public GameObject completePanel;
    public GameObject failPanel;
    public GameObject[] stars;

    void Awake()
    {
        DrawOnGUI = true;
    }

    public void SetEnemyLeftText(int score, int needScore)
    {
        enemyLeftText.text = score + "/" + needScore;
    }

    public void SetProgress(float progress)
    {
        progressSlider.value = progress;
    }

    public void SetScore(int money)
    {
        scoreText.text = "$" + money;
    }

    public void SetTime(DateTime time)
    {
        timeText.text = time.ToString("mm:ss");
    }

    public void Complete(bool won, int starCount)
    {
        DrawOnGUI = false;
        (won ? completePanel : failPanel).SetActive(true);
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(i < starCount);
    }
}

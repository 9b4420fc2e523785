/*
 * Rewrites the score label every frame from Player.INSTANCE.points; nothing happens while
 * ScoreText is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointCollector : MonoBehaviour
{
    public Text ScoreText;

    private void Start()
    {

    }
    void Update()
    {
        UpdateScore();
    }

    private void UpdateScore()
    {
        if (ScoreText != null)
        {
            ScoreText.text = "Score: " + Player.INSTANCE.points;
        }
    }
}

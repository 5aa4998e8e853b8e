using UnityEngine;

/// <summary>
/// The score of the level being played, against the star scores of GameVariables.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    private int score;

    public int Score
    {
        get
        {
            return score;
        }
    }

    public void AddScore(int amount)
    {
        score += amount;
    }

    /// <summary>
    /// The goal is the first star score.
    /// </summary>
    public bool HasWon()
    {
        return score >= starScores[0];
    }

    /// <summary>
    /// How many of the star scores the score has reached, 0 to 3.
    /// </summary>
    public int Stars
    {
        get
        {
            int stars = 0;
            foreach (int starScore in starScores)
            {
                if (score >= starScore)
                {
                    stars++;
                }
            }
            return stars;
        }
    }

    private int[] starScores
    {
        get
        {
            return FindObjectOfType<GameVariables>().StarScores;
        }
    }
}

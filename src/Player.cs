/*
 * Score record that PlayerService serializes with Odin. The OdinSerialize attributes let Odin
 * write and read the private fields.
 */
using UnityEngine;
using Sirenix.Serialization;

public class Player
{
    [OdinSerialize]
    private int score;
    [OdinSerialize]
    private int highScore;

    public Player ()
    {
        score = 0;
        highScore = 0;
    }

    public int GetScore ()
    {
        return score;
    }

    public int GetHighScore()
    {
        return highScore;
    }

    public void SetScore (int score)
    {
        this.score = score;

        // This keeps highScore at least equal to the latest score. With highScore 40, SetScore(55)
        // raises it to 55, while SetScore(30) leaves it at 40.
        if (score > highScore)
        {
            highScore = score;
        }
    }

    public void SetHighScore(int highScore)
    {
        this.highScore = highScore;
    }

    public override string ToString()
    {
        return "score: " + score.ToString() + ", highScore: " + highScore.ToString();
    }
}

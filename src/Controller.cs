using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the running game's score and its game-over state; sits on "MainGame".
/// </summary>
public class Controller : MonoBehaviour
{
    public int Score;
    public int Sum;

    public Text txt_score;

    /// <summary>
    /// While true, Spawner.Fire refuses to shoot.
    /// </summary>
    public bool gameOver = false;

    public void resetGameOver()
    {
        gameOver = false;
    }
}

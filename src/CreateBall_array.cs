using UnityEngine;

/// <summary>
/// Draws the tile values of new pins; sits on "MainGame".
/// </summary>
public class CreateBall_array : MonoBehaviour
{
    /// <summary>
    /// The highest power of two a new tile may carry; InitGame puts it back to 2.
    /// </summary>
    public int maxOnScreen = 2;

    /// <summary>
    /// A tile value 2^k with k drawn from 1 to maxOnScreen.
    /// </summary>
    public int RandomBallValue()
    {
        return 1 << Random.Range(1, maxOnScreen + 1);
    }
}

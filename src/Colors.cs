/*
 * Maps a tile value to its display color: each power of two from 2 to 65536 has its own public
 * field, and every other value gets the 65536 color.
 */
using UnityEngine;

public class Colors : MonoBehaviour
{
    /// <summary>
    /// Matches exact values only; for example 6, 0, a negative value or 131072 all fall to default
    /// and return c65536, the same as 65536 itself.
    /// </summary>
    public Color getColor(int point)
    {
        switch (point)
        {
            case 2:
                return c2;
            case 4:
                return c4;
            case 8:
                return c8;
            case 16:
                return c16;
            case 32:
                return c32;
            case 64:
                return c64;
            case 128:
                return c128;
            case 256:
                return c256;
            case 512:
                return c512;
            case 1024:
                return c1024;
            case 2048:
                return c2048;
            case 4096:
                return c4096;
            case 8192:
                return c8192;
            case 16384:
                return c16384;
            case 32768:
                return c32768;
            case 65536:
                return c65536;
           default:
                return c65536;

        }
    }

    /// <summary>
    /// Public Color fields are serialized by Unity, so values set in the Inspector replace these
    /// initializers on a placed component.
    /// </summary>
    public Color c2 = new Color(0.654902f, 0.85882354f, 0.85882354f, 1); // rgb(167, 219, 219)
    public Color c4 = new Color(0.4f, 0.6666667f, 0.7254902f, 1); // rgb(102, 170, 185)
    public Color c8 = new Color(0.10980392f, 0.44705883f, 0.5764706f, 1); // rgb(28, 114, 147)
    public Color c16 = new Color(0.023529412f, 0.3529412f, 0.50980395f, 1); // rgb(6, 90, 130)
    public Color c32 = new Color(0.105882354f, 0.23137255f, 0.43529412f, 1); // rgb(27, 59, 111)
    public Color c64 = new Color(0.12941177f, 0.16078432f, 0.36078432f, 1); // rgb(33, 41, 92)
    /// <summary>
    /// From c128 the palette switches from blue shades to orange ones, and from c8192 to green
    /// ones; within each group the shade darkens as the value rises.
    /// </summary>
    public Color c128 = new Color(0.9529412f, 0.52156866f, 0.18431373f, 1); // rgb(243, 133, 47)
    public Color c256 = new Color(0.972549f, 0.43529412f, 0.039215688f, 1); // rgb(248, 111, 10)
    public Color c512 = new Color(0.94509804f, 0.39607844f, 0, 1); // rgb(241, 101, 0)
    public Color c1024 = new Color(0.89411765f, 0.3764706f, 0.003921569f, 1); // rgb(228, 96, 1)
    public Color c2048 = new Color(0.84705883f, 0.35686275f, 0, 1); // rgb(216, 91, 0)
    public Color c4096 = new Color(0.8f, 0.3372549f, 0, 1); // rgb(204, 86, 0)
    public Color c8192 = new Color(0.5764706f, 0.6509804f, 0.5411765f, 1); // rgb(147, 166, 138)
    public Color c16384 = new Color(0.5372549f, 0.6156863f, 0.5058824f, 1); // rgb(137, 157, 129)
    public Color c32768 = new Color(0.25882354f, 0.3882353f, 0.24313726f, 1); // rgb(66, 99, 62)
    public Color c65536 = new Color(0.15294118f, 0.29803923f, 0.14509805f, 1); // rgb(39, 76, 37)

    /// <summary>
    /// Separate from the tile tiers: getColor never returns this or white.
    /// </summary>
    public Color c_spear_point = new Color(0.9843137f, 0.9882353f, 0.92156863f, 1); // fbfceb

    public Color white = new Color(1, 1, 1, 1);






}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Runtime;

public class Statics : MonoBehaviour
{
    /// <summary>
    /// Static counter shown on screen every frame; Start resets it to 0.
    /// </summary>
    public static int PinCount;

    public Text text;
    /// <summary>
    /// Recreated in Start, so it is null until this component has started.
    /// </summary>
    public static List<GameObject> pinDestroyList;

    // Start is called before the first frame update
    void Start()
    {
        PinCount = 0;
        pinDestroyList = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        text.text = PinCount.ToString();
    }
}

/*
 * Holds identifier strings and UI and controller references; no methods act on them.
 */
using UnityEngine;
using UnityEngine.UI;

public class _Vungle : MonoBehaviour
{
    private string appID = "YOUR_VUNGLE_APP_ID";
    private string placementID = "YOUR_VUNGLE_PLACEMENT_ID";

    private Text txt_vungleState;

    private Controller controller;
}

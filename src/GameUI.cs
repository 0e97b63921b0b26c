using UnityEngine;

/// <summary>
/// The game scene's canvas: holds the mode panels and names the on-screen controls' virtual axes.
/// </summary>
public class GameUI : MonoBehaviour
{
    public const string P2HorizontalVirtualAxisName = "P2Horizontal";

    public GameObject panelTimeAttackUI;
}

// Stand-in for the Realistic Car Controller asset's mobile and dashboard UI: the buttons that the
// game's scripts press in code and show, with no vehicle behind them.
using UnityEngine;

public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public RCC_UIController NOSButton;
    public RCC_UIController brakeButton;
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public GameObject nitrousButton;
    public GameObject rocketButton;
    public GameObject freezeButton;
}

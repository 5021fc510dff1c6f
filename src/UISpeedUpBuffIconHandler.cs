/*
 * Shows one speed-up icon shared by two acquire paths and tracks a flag for each. The icon stays
 * visible while either path is on, and its text reads x3 when both are on and x2 when only one is.
 */
using UnityEngine;

public class UISpeedUpBuffIconHandler : MonoBehaviour
{
    public GameObject SpeedUpBuffIconObj;

    private UIBuffSpeedUpRate buffSpeedUpRate;
    private bool[] activeBuffState;

    void Awake()
    {
        buffSpeedUpRate = SpeedUpBuffIconObj.GetComponent<UIBuffSpeedUpRate>();
        // One flag per acquire path, so a path's integer value must be 0 or 1.
        activeBuffState = new bool[2];

        SpeedUpBuffIconObj.SetActive(false);
    }

    public bool GetBuffIconActiveState(eSpeedUpAcquirePath path)
    {
        var num = (int)path;

        return activeBuffState[num];
    }

    /// <summary>
    /// The icon is shown before its text is set: the rate's Awake, which finds the text, runs only
    /// once the icon is active.
    /// </summary>
    public void ActiveBuffIcon(eSpeedUpAcquirePath path)
    {
        var num = (int)path;

        activeBuffState[(int)num] = true;
        SpeedUpBuffIconObj.SetActive(true);

        if (activeBuffState[0] && activeBuffState[1])
        {
            buffSpeedUpRate.SetSpeedText("3");
        }
        else
        {
            buffSpeedUpRate.SetSpeedText("2");
        }
    }

    public void InActiveBuffIcon(eSpeedUpAcquirePath path)
    {
        var num = (int)path;

        activeBuffState[(int)num] = false;

        if (activeBuffState[0] == false && activeBuffState[1] == false)
        {
            buffSpeedUpRate.SetSpeedText("3");
            SpeedUpBuffIconObj.SetActive(false);
        }
        else
        {
            buffSpeedUpRate.SetSpeedText("2");
        }
    }
}

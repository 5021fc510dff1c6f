/*
 * Level-up row that enables or disables its button depending on whether the user can afford the
 * gold or candy cost. The enabled color is chosen by IsCandy. The cost gauge is set to full or
 * empty, or to the ratio of held currency to cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelItem : MonoBehaviour
{
    public Image Icon;
    public Text Level;
    public UIStringController ItemName;
    public GameObject MaxLevelMask;
    public Button LevelUp;
    public Text Cost;
    public Slider CostGauge;
    public UIStringController Next;

    public bool IsCandy { get; set; }

    public void SetButtonStateGold( long lvUpCost )
    {
        if (UserProperty.Gold.Value >= lvUpCost)
        {
            SetEnableLevelButton();
        }
        else
        {
            SetDisableLevelButton();
        }

        // For gold, the ratio is always written after the branch, replacing the 1 or 0 set by the
        // enable or disable call.
        CostGauge.value = UserProperty.Gold.GetRatio(lvUpCost);
    }

    public void SetButtonStateCandy( long lvUpCost )
    {
        if (UserProperty.Candy.Value >= lvUpCost)
        {
            SetEnableLevelButton();
        }
        else
        {
            SetDisableLevelButton();

            // For candy, the ratio is written only when the cost cannot be paid, so an affordable
            // row keeps the full gauge.
            CostGauge.value = UserProperty.Candy.GetRatio(lvUpCost);
        }
    }

    public void SetEnableLevelButton()
    {
        LevelUp.enabled = true;
        LevelUp.image.color = IsCandy ? GameHost.Bind.BaseEnableColorCandy : GameHost.Bind.BaseEnableColorGold;
        CostGauge.value = 1;
    }

    public void SetDisableLevelButton()
    {
        LevelUp.enabled = false;
        LevelUp.image.color = GameHost.Bind.BaseDisableColor;
        CostGauge.value = 0;
    }
}

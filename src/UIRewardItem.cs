/*
 * Base for reward rows. It holds the name, the claim button and the reward text, and switches the
 * button between enabled with the candy colour and disabled with the disable colour.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIRewardItem : MonoBehaviour
{
    public UIStringController Name;
    public Button GetButton;
    public Text Reward;
    
    public virtual void SetEnableButton()
    {
        GetButton.enabled = true;
        GetButton.image.color = GameHost.Bind.BaseEnableColorCandy;

    }

    public virtual void SetDisableButton()
    {
        GetButton.enabled = false;
        GetButton.image.color = GameHost.Bind.BaseDisableColor;
    }
}

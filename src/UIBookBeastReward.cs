/*
 * Reward button for a pair of beasts keyed by the first id, with the second at id + 1. Initialize
 * shows the candy amount and wires the claim click. ReloadInfo shows the button only when the
 * reward is unpaid and both beasts are known, and raises the lobby notices when the account level
 * reaches the unlock level. Otherwise it hides the button. Claiming adds the candy, records the
 * payment, clears the notices and reloads the book and quests.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBookBeastReward : UIRewardItem
{
    public GameObject EmphasisFX;

    public Transform SetParent;
    public Transform CandidMaster;

    public void Initialize( int id )
    {
        var dummy = GameHost.GameDB.BeastSetReward[id];

        // The format groups thousands, so 12345 becomes "12,345". A value of 0 formats as an empty
        // string because every digit is optional.
        Reward.text = string.Format("{0:#,###}", dummy);

        GetButton.onClick.AddListener(() =>
        {
            // The reward amount is read again from the database at click time.
            UserProperty.Candy.Value += GameHost.GameDB.BeastSetReward[id];

            UserProperty.BeastBookRewardPayRecord[id] = true;

            GameHost.Bind.Lobby.RewardNoticeBook.SetActive(false);
            GameHost.Bind.Lobby.RewardNoticeMain.SetActive(false);

            // Reloading the book after the payment is recorded hides this button. Any other
            // claimable reward turns the notices back on.
            GameHost.LobbyRuler.BookBeast.ReloadInfo();
            GameHost.LobbyRuler.QuestMaster.ReloadInfo();

            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_GetReward");
        });
    }

    public void ReloadInfo( int id )
    {
        if( UserProperty.BeastBookRewardPayRecord[id] == false )
        {
            var firstKnown  = UserProperty.BeastKnownDic[id];
            var secondKnown = UserProperty.BeastKnownDic[id + 1];
            // Both beasts of the pair must be known; a single known beast leaves the button
            // hidden.
            if( firstKnown && secondKnown )
            {
                SetEnableButton();

                var allowUnlockLevel = GameHost.GameDB.RewardTabUnlockLevel;
                if( UserProperty.AccountLevel.Value >= allowUnlockLevel )
                {
                    GameHost.Bind.Lobby.RewardNoticeBook.SetActive( true );
                    GameHost.Bind.Lobby.RewardNoticeMain.SetActive( true );
                }

                return;
            }
        }

        SetDisableButton();
    }

    /// <summary>
    /// Removes the LayoutElement from SetParent, then moves it under CandidMaster and activates it.
    /// UIBookBeast calls this in ascending key order.
    /// </summary>
    public void ChangeMaster()
    {
        var dmyLayout = SetParent.GetComponent<LayoutElement>();
        Destroy(dmyLayout);
        SetParent.SetParent( CandidMaster );
        SetParent.gameObject.SetActive( true );
    }

    public override void SetEnableButton()
    {
        GetButton.enabled = true;
        gameObject.SetActive(true);
        EmphasisFX.SetActive( true );
    }

    /// <summary>
    /// Deactivates the whole object. EmphasisFX is left as it was.
    /// </summary>
    public override void SetDisableButton()
    {
        GetButton.enabled = false;
        gameObject.SetActive(false);
    }
}

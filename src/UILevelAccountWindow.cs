/*
 * Account level-up popup. ShowWindow stores the level in currentUILv and fills the level and
 * reward texts. It queues newly unlocked features into SubWindow and renders them, disables beast
 * touch, pushes a back-key handler and fades in, enabling the buttons only afterwards. Closing
 * applies the level-up bonuses for the stored level and broadcasts OnCloseWindow, to which UIQuest
 * subscribes a reload. It then calls the lobby ruler's ShowAccountLevelUpWindow. currentUILv is
 * the state shared by the show, bonus and notice code.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UILevelAccountWindow : MonoBehaviour
{
    public Text     Level;
    public GameObject CandyObj;
    public Text     Candy;
    public GameObject MeatObj;
    public Text     Meat;
    public Button   Background;
    public Button   Okay;

    public Transform FXParent;
    public ParticleSystem UIFX;
    public UILevelAccountWindowSub SubWindow;

    ////////////////////////////////////////

    private int currentUILv;
    private bool isInitialized;
    
    #region Broadcaster

    /// <summary>
    /// Static, so all instances share one broadcaster, and subscribers attach through OnCloseWindow
    /// without a window reference.
    /// </summary>
    private static Broadcaster.MIC onCloseWindowMIC = new Broadcaster.MIC();
    public static Broadcaster OnCloseWindow { get { return onCloseWindowMIC.Broadcaster; } }

    #endregion

    public bool IsWindowOpen { get; set; }

    private void Initialize()
    {
        IsWindowOpen = false;

        // The UIFX prefab reference is replaced by a clone parented under FXParent, so later uses
        // of UIFX reach the clone.
        var work = UIFX;
        var objFX = Instantiate(work.gameObject);
        objFX.transform.SetParent(FXParent);
        objFX.transform.localPosition = Vector3.zero;
        objFX.transform.localScale = Vector3.one;
        UIFX = objFX.GetComponent<ParticleSystem>();


        // The button path also pops the back-key handler pushed in ShowWindow; the handler pushed
        // there only closes the window.
        Background.onClick.AddListener(() => { closeWindow(); App.Instance.BackKeyExecute.Pop(); });
        Okay.onClick.AddListener(() => { closeWindow(); App.Instance.BackKeyExecute.Pop(); });

        Background.enabled = false;
        Okay.enabled = false;

        isInitialized = true;
    }

    public void ShowWindow( int lv, int candy, int meat, Action afterFadeIn )
    {
        if( !isInitialized ) { Initialize(); }

        GameHost.LobbyRuler.RequestBeastTouchDisable();

        currentUILv = lv;

        Level.text = lv.ToString();
        // The candy and meat rows are shown only for positive amounts, while the text is set
        // either way.
        CandyObj.SetActive(candy > 0 );
        Candy.text = candy.ToString();
        MeatObj.SetActive(meat > 0 );
        Meat.text = meat.ToString();

        IsWindowOpen = true;

        // Must follow the assignment of currentUILv, because the notice list is chosen from it.
        ShowNewActiveFunc();

        App.Instance.BackKeyExecute.Push(() => { closeWindow(); });

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_AccountLevelUp");

        App.Instance.UI.FadeInWindow(gameObject, 16f, true).Subscribe(_ =>
        {
            afterFadeIn();

            Background.enabled = true;
            Okay.enabled = true;
        });
    }

    private void closeWindow()
    {
        IsWindowOpen = false;

        gameObject.SetActive(false);

        Background.enabled = false;
        Okay.enabled = false;

        GameHost.LobbyRuler.RequestBeastTouchEnable();

        // Bonuses are applied before the broadcast, so subscribers such as UIQuest reload against
        // the updated state.
        ExecuteLevelUpBonus();

        onCloseWindowMIC.Say();

        GameHost.LobbyRuler.ShowAccountLevelUpWindow();
    }

    #region LevelUpBonus

    private void ExecuteLevelUpBonus()
    {
        // Uses equality, so the equipment loot fires only when the closed window's level is
        // exactly the configured level.
        if( currentUILv == GameHost.GameDB.EquipFindAllowAccountLevel )
        {
            GameHost.LobbyRuler.LootEquipItem(5, -1);
        }

        // The >= check together with the zero-level check unlocks the power once, even if the
        // threshold was passed at an earlier level. Once the level is set to 1, later windows skip
        // it. For example, with a threshold of 10, closing windows for levels 10 and 11 grants it
        // only at 10.
        if( currentUILv >= GameHost.GameDB.BattleFuncActiveDic[eBattleItem.GoldSupportPowerA] &&
            UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerA].Value == 0       )
        {
            UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerA].Value = 1;

            GameHost.Bind.Battle.UISupportFires.SetActiveButtons( eSupportFire.DropFire, true, true );
        }

        if( currentUILv >= GameHost.GameDB.BattleFuncActiveDic[eBattleItem.GoldSupportPowerB] &&
            UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerB].Value == 0       )
        {
            UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerB].Value = 1;

            GameHost.Bind.Battle.UISupportFires.SetActiveButtons( eSupportFire.Healer, true, true );
        }

        if( currentUILv >= GameHost.GameDB.BattleFuncActiveDic[eBattleItem.GoldSupportPowerC] &&
            UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerC].Value == 0       )
        {
            UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerC].Value = 1;

            GameHost.Bind.Battle.UISupportFires.SetActiveButtons( eSupportFire.Attacker, true, true );
        }
    }

    /// <summary>
    /// Queues the feature notices for currentUILv into SubWindow: fixed ones per level first, then
    /// one per lobby function and one per battle function whose unlock level equals it.
    /// </summary>
    private void ShowNewActiveFunc()
    {
        var gameDB = GameHost.GameDB;

        var lobbyFuncDic = gameDB.CreateFuncActiveDic;

        // A FuncID of -1 queues a tab-only line with no function part.
        if( currentUILv == 2 ) { SubWindow.AddNewFunc( 40000104, -1 ); } // 待機所 キャラ合成ボタン
        if( currentUILv == 2 ) { SubWindow.AddNewFunc( 50300000, -1 ); } // ウサギ:レベル開方
        if( currentUILv == 3 ) { SubWindow.AddNewFunc( 50400000, -1 ); } // 変換機サポートボタンを素材に対する変換Lv + 1
        if( currentUILv == 3 ) { SubWindow.AddNewFunc( 40000105, -1 ); } // 待機所 進化ボタン
        if( currentUILv == gameDB.BattleFuncActiveDic[eBattleItem.GoldSupportPowerA] ) { SubWindow.AddNewFunc( 50410060, -1 ); } // 変換機：戦場に落とす素材の増加
        if( currentUILv == 20 ) { SubWindow.AddNewFunc( 40000102, -1 ); } // 待機所：カレンダーボタン
        if( currentUILv == 35 ) { SubWindow.AddNewFunc( 50500000, -1 ); } // 待機所：武器開放
        if( currentUILv == gameDB.BattleFuncActiveDic[eBattleItem.GoldSupportPowerB] ) { SubWindow.AddNewFunc( 50410070, -1 ); } // 変換機：自動回復
        if( currentUILv == gameDB.BattleFuncActiveDic[eBattleItem.GoldSupportPowerC] ) { SubWindow.AddNewFunc( 50410080, -1 ); } // 変換機：戦場に素材が落ちて生成

        // 待機場タブ
        const int tabID = 50300000;
        // Several functions can unlock at the same level, so after the ContainsValue check every
        // entry is scanned and each match adds its own line.
        if( lobbyFuncDic.ContainsValue(currentUILv) )
        {
            foreach( var func in lobbyFuncDic )
            {
                if( func.Value == currentUILv )
                {
                    var stringID  = GameData.GetStringIDLobbyFuncItemName( func.Key );

                    SubWindow.AddNewFunc( tabID, stringID ); // ウサギ
                }
            }
        }

        // 戦場タブ
        var battleFuncDic = gameDB.BattleFuncActiveDic;
        const int battleID = 50400000;
        if( battleFuncDic.ContainsValue(currentUILv) )
        {
            foreach( var func in battleFuncDic )
            {
                if( func.Value == currentUILv )
                {
                    var stringID  = GameData.GetStringIDBattleFuncItemName( func.Key );

                    SubWindow.AddNewFunc( battleID, stringID ); // 変換機
                }
            }
        }

        // Renders the queue; an empty queue hides the sub window.
        SubWindow.CombineText();
    }

    #endregion
}

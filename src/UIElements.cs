/*
 * Stores the UI font styles, the currency and lock assets, the agreement and popup elements, and
 * several typed icon lists. InitializeElement copies those lists into lookup dictionaries keyed by
 * language, lobby status, battle item, invent, quest, equip ID and shop string. The dictionaries
 * stay empty until that call, so lookups must come after it. They are never cleared, so a second
 * call meets keys already present and Dictionary.Add throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One Inspector row that pairs a language with the CharStyleSet that InitializeElement files under
/// that language in FontStyleSetDic.
/// </summary>
[Serializable]
public class LangFontStyle
{
    public eLang            Language;
    public CharStyleSet     StyleSet;
}

[CreateAssetMenu(fileName = "UIElements_Asset", menuName = "♥ScriptableObject/Elements/UIElements", order = 0)]
[Serializable]
public class UIElements : ScriptableObject
{
    #region Custom Class

    /// <summary>
    /// These pair classes exist only to be edited in the Inspector. InitializeElement turns each
    /// list into its matching dictionary, with Type, or ID for IconSet, as the key.
    /// </summary>
    [Serializable]
    public class CreateIcon
    {
        public eLobbyStatus         Type;
        public Sprite               Icon;
    }
    [Serializable]
    public class BattleIcon
    {
        public eBattleItem          Type;
        public Sprite               Icon;
    }
    [Serializable]
    public class InventIcon
    {
        public eInvent              Type;
        public Sprite               Icon;
    }
    [Serializable]
    public class QuestIcon
    {
        public eQuest               Type;
        public Sprite               Icon;
    }

    [Serializable]
    public class ShopIcon
    {
        /// <summary>
        /// ShopIcon is keyed by string, so lookups in ShopIconDic must match this text exactly. A
        /// null Type makes its Add in InitializeElement throw.
        /// </summary>
        public string               Type;
        public Sprite               Icon;
    }

    [Serializable]
    public class IconSet
    {
        public int                  ID;
        public Sprite               Icon;
    }

    #endregion Custom Class

    #region SerializedField

    // 폰트 스타일
    [SerializeField]    public CharStyleSet                 DefaultFontStyleSet;
    [SerializeField]    private LangFontStyle[]             languageFontStyleSet;

    // 아이콘
    [Space(15)]//----------------------------------------------------------------------------------------
    [SerializeField]    private Sprite                      goldIcon;
    [SerializeField]    private Sprite                      candyIcon;
    [SerializeField]    private Sprite                      meatIcon;
    [SerializeField]    private GameObject                  lockObj;

    [SerializeField]    private UIAgreementKR               agreementKR;
    [SerializeField]    private UIAgreementEU               agreementEU;

    [SerializeField]    private UIPopupMsgElement           popMsgElement;
    //-----------------------------------------------------------------------------------------------------
    [SerializeField]    private List<CreateIcon>            createIconList;
    [SerializeField]    private List<BattleIcon>            battleIconList;
    [SerializeField]    private List<InventIcon>            inventIconList;
    [SerializeField]    private List<QuestIcon>             questIconList;
    [SerializeField]    private List<IconSet>               equipIconList;
    [SerializeField]    private List<ShopIcon>              shopIconList;

    #endregion SerializedField

    #region public Variable

    /// <summary>
    /// Unity does not serialize Dictionary fields, so these start empty on each load and are filled
    /// only by InitializeElement.
    /// </summary>
    public Dictionary<eLang, CharStyleSet>                  FontStyleSetDic = new Dictionary<eLang, CharStyleSet>();

    public Dictionary<eLobbyStatus, Sprite>                 CreateIconDic = new Dictionary<eLobbyStatus, Sprite>();
    public Dictionary<eBattleItem, Sprite>                  BattleIconDic = new Dictionary<eBattleItem, Sprite>();
    public Dictionary<eInvent, Sprite>                      InventIconDic = new Dictionary<eInvent, Sprite>();
    public Dictionary<eQuest, Sprite>                       QuestIconDic = new Dictionary<eQuest, Sprite>();
    public Dictionary<int, Sprite>                          EquipIconDic = new Dictionary<int, Sprite>();
    public Dictionary<string, Sprite>                       ShopIconDic = new Dictionary<string, Sprite>();

    #endregion public Variable

    #region Property

    public LangFontStyle[]          LanguageFontStyleSet    { get { return languageFontStyleSet; } }
    public UIAgreementKR            AgreementKR             { get { return agreementKR; } }
    public UIAgreementEU            AgreementEU             { get { return agreementEU; } }
    public UIPopupMsgElement        PopMsgElement           { get { return popMsgElement; } }

    public Sprite           GoldIcon                { get { return this.goldIcon; } }
    public Sprite           CandyIcon               { get { return this.candyIcon; } }
    public Sprite           MeatIcon                { get { return this.meatIcon; } }
    public GameObject       LockObj                 { get { return this.lockObj; } }
    #endregion Property

    #region public :

    /// <summary>
    /// Each source must hold unique keys. A repeated language, Type or ID makes Dictionary.Add
    /// throw ArgumentException, and the lists after it are not copied. The order is fonts first,
    /// then create, battle, invent, quest and shop icons, and equip icons last.
    /// </summary>
    public void     InitializeElement()
    {
        for ( int i = 0; i < LanguageFontStyleSet.Length; i++ )
        {
            // A language missing from languageFontStyleSet gets no entry, so indexing
            // FontStyleSetDic with it throws KeyNotFoundException.
            this.FontStyleSetDic.Add(LanguageFontStyleSet[ i ].Language, LanguageFontStyleSet[ i ].StyleSet);
        }
        this.createIconList.ForEach(i => CreateIconDic.Add(i.Type, i.Icon));
        this.battleIconList.ForEach(i => BattleIconDic.Add(i.Type, i.Icon));
        this.inventIconList.ForEach(i => InventIconDic.Add(i.Type, i.Icon));
        this.questIconList.ForEach(i => QuestIconDic.Add(i.Type, i.Icon));
        this.shopIconList.ForEach(i => ShopIconDic.Add(i.Type, i.Icon));
        // equipIconList is copied last even though it is declared before shopIconList, and it is
        // keyed by the numeric ID instead of a Type.
        this.equipIconList.ForEach(i => EquipIconDic.Add(i.ID, i.Icon));
    }
}
#endregion public :

/*
 * Localizes a Text component. In play mode, Awake records the text's original font look, gathers
 * per-language style overrides, fetches the word for StringID and subscribes to language changes.
 * The fetched word is kept as a format template. The value setters cache their arguments and type
 * so that each language change can fetch the new word, restyle the text and re-format it with the
 * same values. OnDestroy removes the subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIStringController : MonoBehaviour
{
    /// <summary>
    /// Records which setter last formatted the text, so the language-change handler knows which
    /// cached values to re-format with.
    /// </summary>
    public enum ValueType
    {
        NoValueType,
        Digit,
        Skill,
        String,
    }

    /// <summary>
    /// Per-component overrides keyed by language. They are copied into fontStyleSetDic in Awake and
    /// take priority over the app-wide UIElements styles.
    /// </summary>
    [SerializeField] public LangFontStyle[] ParticularFontSet ;

    private Text selfText;
    /// <summary>
    /// Setters format into this template rather than into the current text, so repeated calls never
    /// format twice.
    /// </summary>
    private string originText ;
    private RectTransform selfTransform;
    private int stringID;
    private string cachedStrValue;
    private double cachedDigitValueOne;
    private double cachedDigitValueTwo;

    private ValueType strValueType = ValueType.NoValueType;

    /// <summary>
    /// Inspector value copied into stringID in Awake. Later changes go through ChangeStringID. A
    /// value of -1 means no word is fetched.
    /// </summary>
    public int StringID = -1;
    bool isInitialized = false;

    /// <summary>
    /// Snapshot of the Text's own look, used when no override exists for a language and as a
    /// fallback for zero sizes.
    /// </summary>
    private CharStyleSet defaultSet = new CharStyleSet();
    private Dictionary<eLang, CharStyleSet> fontStyleSetDic = new Dictionary<eLang, CharStyleSet>();
    /// <summary>
    /// Starts as a no-op so OnDestroy has something to call when Awake never subscribed, as in edit
    /// mode.
    /// </summary>
    Action canceler = () => { };

    public double Value
    {
        set
        {
            strValueType = ValueType.Digit;
            cachedDigitValueOne = value;
            // With ShortValue, the number is first passed through Lang.Unit, and that result is
            // placed into the template.
            if (!ShortValue)
                selfText.text = string.Format(originText, cachedDigitValueOne);
            else
            {
                var result = App.Instance.Lang.Unit(cachedDigitValueOne);
                selfText.text = string.Format(originText, result);
            }
        }
    }

    public bool ShortValue { get; set; }

    bool forceResetData = false;
    /// <summary>
    /// IDs listed here still get their localized word but keep whatever font style they already
    /// have.
    /// </summary>
    static List<int> forceDefaultStyleList = new List<int>() { 99999993, 99999994, 99999995, 99999996, 99999997 };

    /// <summary>
    /// In play mode it prefers the App's instance and loads the asset when that is null. In edit
    /// mode it always loads the asset.
    /// </summary>
    private UIElements UIElements
    {
        get
        {
            if (Application.isPlaying)
            {
                if (App.Instance.UIElements == null)
                    return Assets.GetElement<UIElements>("UIElements");
                else
                    return App.Instance.UIElements;
            }
            else
                return Assets.GetElement<UIElements>("UIElements");
        }
    }


    /// <summary>
    /// Only the word changes here, not the font style. The cached value type is kept, so the next
    /// language change re-formats the new template with the old values.
    /// </summary>
    public void ChangeStringID(int _stringID)
    {
        // Awake가 아직 실행되지 않았으면 강제 Awake 실행
        if (!isInitialized)
            Awake();


        stringID = _stringID;

        if (stringID != -1)
        {
            originText = App.Instance.Lang.Word(stringID);
            selfText.text = originText;
        }
    }

    /// <summary>
    /// Example: a template "{0}% for {1}s" with 20 and 3 gives "20% for 3s".
    /// </summary>
    public void SetSkillValue(double v1, double v2)
    {
        ShortValue = false;
        strValueType = ValueType.Skill;
        cachedDigitValueOne = v1;
        cachedDigitValueTwo = v2;
        selfText.text = string.Format(originText, cachedDigitValueOne, cachedDigitValueTwo);
    }

    /// <summary>
    /// Bypasses the template and cache. When stringID is not -1, a later language change overwrites
    /// this text.
    /// </summary>
    public void SetText(string txt)
    {
        selfText.text = txt;
    }

    public void SetTextValue(string txt)
    {
        strValueType = ValueType.String;
        cachedStrValue = txt;
        selfText.text = string.Format(originText, txt);
    }

    private void ResetTextFontData()
    {
        if (forceResetData)
        {
            var fontSet = UIElements.DefaultFontStyleSet;
            selfText.font = fontSet.Font;
            selfText.fontStyle = fontSet.FontStyle;
            selfText.fontSize = selfText.fontSize + fontSet.FontSizeAdj;

            forceResetData = false;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        if (isInitialized)
            return;

        // 일단 순환참조 문제를 막아야 했고, 에디터에선 data가 없으니 Awake에서 data를 갱신해주도록 수정해야 했다.
        selfText = transform.GetComponent<Text>();
        selfTransform = transform.GetComponent<RectTransform>();

        ResetTextFontData();

        // In edit mode it stops here, so isInitialized stays false and no subscription is made.
        if (!Application.isPlaying)
            return;

        // 본래의 디폴트 폰트 정보를 기억해 놓는다.
        defaultSet.Font = selfText.font;
        defaultSet.FontStyle = selfText.fontStyle;
        defaultSet.FontSize = selfText.fontSize;
        defaultSet.FontSizeAdj = 0;
        defaultSet.ResizeTextMaxSize = selfText.resizeTextMaxSize;
        // The bottom offset is recorded so the default style branch can restore it.
        defaultSet.BottomSpace = selfTransform.offsetMin.y;

        var app = App.Instance;
        // Dictionary.Add throws if ParticularFontSet lists the same language twice.
        for (int i = 0; i < ParticularFontSet.Length; i++)
            fontStyleSetDic.Add(ParticularFontSet[i].Language, ParticularFontSet[i].StyleSet);

        stringID = StringID;
        setWordAndStyleSet(app, PhoneInfo.Language);

        canceler = app.OnChangeLang.Subscribe((lang) =>
        {
            setWordAndStyleSet(app, lang);
            if (strValueType == ValueType.Digit)
            {
                if (!ShortValue)
                    selfText.text = string.Format(originText, cachedDigitValueOne);
                else
                {
                    var result = App.Instance.Lang.Unit(cachedDigitValueOne);
                    selfText.text = string.Format(originText, result);
                }
            }
            else if (strValueType == ValueType.Skill)
                selfText.text = string.Format(originText, cachedDigitValueOne, cachedDigitValueTwo);
            else if (strValueType == ValueType.String)
                selfText.text = string.Format(originText, cachedStrValue);
        });

        // Set only after the full play-mode setup has finished, which turns repeated Awake calls
        // from ChangeStringID into no-ops.
        isInitialized = true;
    }

    private void setWordAndStyleSet(App app, eLang lang)
    {
        // 언어별 폰트 세팅
        if (stringID != -1)
        {
            originText = app.Lang.Word(stringID);
            selfText.text = originText;
        }

        if (forceDefaultStyleList.Contains(stringID))
            return;

        // Lookup order is this component's override, then the app-wide UIElements set, then the
        // snapshot default.
        if (fontStyleSetDic.ContainsKey(lang)) // 개별 커스텀 세팅이 있는 경우
        {
            var set = fontStyleSetDic[lang];
            ApplyFontStyleSet(set);
        }
        else // 일괄 커스텀
        {
            var dic = UIElements.FontStyleSetDic;
            if (dic.ContainsKey(lang))
            {
                var set = dic[lang];
                ApplyFontStyleSet(set);
            }
            else// 디폴트
            {
                // Restores every snapshotted field, undoing the previous language's font, sizes
                // and bottom offset.
                selfText.font = defaultSet.Font;
                selfText.fontStyle = defaultSet.FontStyle;
                selfText.fontSize = defaultSet.FontSize;
                selfText.resizeTextMaxSize = defaultSet.ResizeTextMaxSize;
                Vector2 offsetMin = selfTransform.offsetMin;
                offsetMin.y = defaultSet.BottomSpace;
                selfTransform.offsetMin = offsetMin;
            }
        }
    }

    /// <summary>
    /// A null font keeps the current font. Sizes of zero or less fall back to the snapshot, then
    /// FontSizeAdj is added. Example: default 30, FontSize 0, FontSizeAdj -4 gives 26. A
    /// BottomSpace of zero or less leaves the current offset untouched.
    /// </summary>
    private void ApplyFontStyleSet(CharStyleSet _set)
    {
        if (_set.Font != null)
            selfText.font = _set.Font;

        selfText.fontStyle = _set.FontStyle;

        if (_set.FontSize > 0)
            selfText.fontSize = _set.FontSize;
        else
            selfText.fontSize = defaultSet.FontSize;

        if (_set.ResizeTextMaxSize > 0)
            selfText.resizeTextMaxSize = _set.ResizeTextMaxSize;
        else
            selfText.resizeTextMaxSize = defaultSet.ResizeTextMaxSize;

        if (_set.FontSizeAdj != 0)
        {
            // resizeTextMaxSize랑 fontSize랑 모두 변경시켜준다.
            selfText.resizeTextMaxSize = selfText.resizeTextMaxSize + _set.FontSizeAdj;
            selfText.fontSize = selfText.fontSize + _set.FontSizeAdj;
        }

        if (_set.BottomSpace > 0)
        {
            Vector2 offsetMin = selfTransform.offsetMin;
            offsetMin.y = _set.BottomSpace;
            selfTransform.offsetMin = offsetMin;
        }
    }

    private void OnDestroy()
    {
        // Removes the language handler; this is a no-op if Awake never subscribed.
        canceler();
    }
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIEquipItemInfo : MonoBehaviour {

	public RectTransform InfoRect;
	public Image Panel;
    public Text ItemName;
	public Text ItemDescript;
    public RectTransform NameRect;
	public RectTransform DescriptRect;
	public ContentSizeFitter DescriptFitter;
	public Outline NameOutLine;
	public Outline DescriptOutLine;

    public Color PanelColor;
    public Color DescriptColor;
    public Color OutlineColor;

    Color nameColor { get; set; }
	Color startColor = new Color(0, 0, 0, 0);

	App.Localize Lang;
	const float descLineHeight = 17.5f; // 아이템 상태 스트링 한줄이 차지하는 높이.
	Vector2 margin = new Vector2(4f, 5f);
	string descStr;
    float boarder = 173f;
    bool isLeftPivot = true; // 피벗이 왼쪽인가? 아니면 오른쪽인가?

	void Awake()
	{
		Lang = App.Instance.Lang;
        gameObject.SetActive(false);
	}

    /// <summary>
    /// Pivot flips toward the screen centre so the tooltip grows inward: a positive x anchors its
    /// right edge, and a y above 21 anchors its top.
    /// </summary>
    public void ShowItemInfo(Vector2 pos, int itemID, int itemLevel)
    {
		Vector2 pivot = Vector2.zero; // 설명창의 중앙 값.
		if (pos.x > 0)
		{
			pivot.x = 1f;
			isLeftPivot = false;
		}
		else
		{
            pivot.x = 0;
			isLeftPivot = true;
		}

		if (pos.y > 21f) // 화면 반높이 - (설명창의 높이 / 2)
		{
            pos.y -= 1.3f; // 약간 더 적게 처리
			pivot.y = 1;
		}
		else
		{
            pos.y += 1.3f; // 약간 더 적게 처리
			pivot.y = 0;
		}

        // 피벗지정.
		InfoRect.pivot = pivot;
		transform.position = pos; // 설명창 위치 지정.
		Vector3 localPos = transform.localPosition;
		localPos.z = 0;
		transform.localPosition = localPos;

        // 현재 설정값 초기화.
		Panel.color = startColor;
		ItemName.color = startColor;
		ItemDescript.color = startColor;
		NameOutLine.effectColor = startColor;
		DescriptOutLine.effectColor = startColor;

		descStr = GetItemDescript(itemID, itemLevel); // 표시할 내용 검색
        // Half the canvas width minus 5 and the side margin, the furthest x the text may reach
        // from the centre.
        boarder = GameHost.Bind.Lobby.CanvasRect.rect.width * 0.5f - 5f - margin.x; // 화면 절반에서 여백 제거한 값.

        // 한줄이 차지하는 높이의 사이즈로 설정함.
        DescriptRect.sizeDelta = new Vector2(1f, descLineHeight); // 이름(혹은 능력치)의 사이즈 초기화.
		UIEquip equip = GameHost.LobbyRuler.EquipMaster;
        ItemName.text = equip.GetItemFullNameSet(itemID, itemLevel);
        ItemDescript.text = descStr; // 설명창에 표시될 텍스트 내용을 초기화함.
        DescriptFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize; // 텍스트 길이대로 사이즈 조정.

        nameColor = equip.GetLevelColor(itemLevel); // 아이템 이름의 색상.

		StopAllCoroutines(); // 기존 연출이 있다면 중단
        gameObject.SetActive(true);
		StartCoroutine(ShowEvent()); // 연출 시작
	}

	/// <summary>
	/// Waits two frames so the fitter can measure the text before it is released and the size set
	/// by hand.
	/// </summary>
	IEnumerator ShowEvent()
	{
		yield return null;
		DescriptFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained; // sizeDelta를 Fitter가 껐다 켜면서 초기화해버림. 코드상으로 조정하려면 reset을 해줘야함.
		yield return null;
        // 화면 가로 길이를 벗어났을 경우.
        if(isLeftPivot) // 오른쪽으로 뻗으면?
        {
            float approachX = InfoRect.anchoredPosition.x + margin.x;
            float flyAwayX = approachX + DescriptRect.sizeDelta.x;
            if(flyAwayX > boarder) // 거리가 화면 반지름을 넘어갈 경우.
            {
                // Overflow past the border is cut from the width and added back as extra lines.
                // Example: width 400 and overflow 100 give width 300 and (int)(100/300)+2 = 2
                // lines, 35 high.
                float leftDistToring = flyAwayX - boarder;
                float setX = DescriptRect.sizeDelta.x - leftDistToring;
                // 온전한 한줄부터 추가함. 초기값 2줄로 맞춰주는게 있으므로 그것을 제외하여 한줄로 시작해야함.
                float setY = ((int)(leftDistToring / setX) + 2) * descLineHeight;
                DescriptRect.sizeDelta = new Vector2(setX, setY);
            }
        }
        else // 왼쪽으로 뻗으면?
        {
            float approachX = InfoRect.anchoredPosition.x - margin.x;
            float flyAwayX = approachX - DescriptRect.sizeDelta.x;
            if(flyAwayX < -boarder)
            {
                float rightDistToring = -flyAwayX - boarder;
                float setX = DescriptRect.sizeDelta.x - rightDistToring;
                // 온전한 한줄부터 추가함. 초기값 2줄로 맞춰주는게 있으므로 그것을 제외하여 한줄로 시작해야함.
                float setY = ((int)(rightDistToring / setX) + 2) * descLineHeight;
                DescriptRect.sizeDelta = new Vector2(setX, setY);
            }
        }

		float panelWidth = DescriptRect.sizeDelta.x + margin.x * 2f;
		float panelHeight = Mathf.Abs(DescriptRect.anchoredPosition.y) + DescriptRect.sizeDelta.y + margin.y;
		InfoRect.sizeDelta = new Vector2(panelWidth, panelHeight);

		Panel.color = PanelColor;
		ItemName.color = nameColor;
		ItemDescript.color = DescriptColor;
		NameOutLine.effectColor = OutlineColor;
		DescriptOutLine.effectColor = OutlineColor;

		// Hides itself after 3.5 unscaled seconds, with paused time not counted.
		float elapsed = 0f;
		while(elapsed < 3.5f)
		{
			while(App.Instance.IsPaused)
			{
				yield return null;
			}
			elapsed += Time.unscaledDeltaTime;
			yield return null;
		}

		gameObject.SetActive(false);
	}

	void OnDisable()
	{
        gameObject.SetActive(false);
		Panel.color = startColor;
		ItemName.color = startColor;
		ItemDescript.color = startColor;
		NameOutLine.effectColor = startColor;
		DescriptOutLine.effectColor = startColor;

		StopAllCoroutines();
	}

    /// <summary>
    /// Format placeholders are 0 for the second colour, 1 for the stat name, 2 for the third colour
    /// and 3 for the value as a percent, e.g. 0.125 shown as 12.5.
    /// </summary>
    string GetItemDescript(int itemID, int itemLevel)
    {
        string setDescript = Lang.Word(1900000);
        string descript = string.Format(setDescript, Lang.Word(1900001));

        EquipItemDB item = GameHost.GameDB.EquipItemDic[itemID];
        int nameID = item.GetStatNameID();
        if (nameID == 0) { Debug.LogError("Unable to find eStat id(*_*)"); }
        string statName = Lang.Word(nameID); // 능력치 단어
        eStat stat = eStat.Nothing;
        float statValue = item.GetStatValue(itemLevel, out stat);
        if (statValue == 0) { Debug.LogError("Unable to get statValue(*_*)"); }
        float percentStat = statValue * 100f;

		// 문장별 색상
		Color secondSentenceColor = new Color(1f, 0.8f, 0.7f, 1f);
		Color thirdSentenceColor = new Color(0.8f, 0.8f, 1f, 1f);
		string htmlSecond = ColorUtility.ToHtmlStringRGBA(secondSentenceColor);
		string htmlThird = ColorUtility.ToHtmlStringRGBA(thirdSentenceColor);

        // 결과 문자열 설정.
        string result = string.Format(descript, htmlSecond, statName, htmlThird,  string.Format("{0:#,##0.##}", percentStat));
        return result;
    }
}

/*
 * Localizes a notice by device language. Start finds the first SetList entry whose Lang equals
 * Application.systemLanguage, fills both texts and wires the button to that entry's action.
 * Without a match the texts and button stay as they are; the list holds one Korean entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChangeInfoByCountry : MonoBehaviour
{
	public class InfoSet
	{
		public SystemLanguage Lang;
		public string Text;
		public string BttnText;
		public Action BttnAction;
	}

	public Text InfoText;
	public Text InfoBttnText;
	public Button InfoButton;

	public List<InfoSet> SetList = new List<InfoSet>()
		{
			new InfoSet
			{
				Lang = SystemLanguage.Korean,
				Text = "구매 후 7일이 경과되었거나 우편함에서 상품 수령,\n혹은 사용 시 청약철회가 불가능한 상품입니다.",
				BttnText = "상세정보",
				BttnAction = () => { Application.OpenURL("http://www.game-studio.example/refund_kr.txt"); },
			},
		};
	// Use this for initialization
	void Start()
	{
		SystemLanguage thiscountry = Application.systemLanguage;
		for (int i = 0; i < SetList.Count; ++i)
		{
			if (SetList[i].Lang == thiscountry)
			{
				InfoText.text = SetList[i].Text;
				InfoBttnText.text = SetList[i].BttnText;
				// The lambda reads i when clicked; because the loop breaks right after the match,
				// i stays on the matched index.
				InfoButton.onClick.AddListener(() => { SetList[i].BttnAction(); });
				break;
			}
		}
	}
}

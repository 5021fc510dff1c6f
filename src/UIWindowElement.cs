/*
 * Fills a popup window from a UIWindowInfo. SetText sizes the target rect and sets the title and
 * content. It shows each of the three buttons only when its flag is on, copying that button's
 * label and action. When a margin is used, it places the margin object at the requested sibling
 * index. It shows at most one resource icon, with the amount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowElement : MonoBehaviour
{
    public RectTransform Target;
    public Text Title;
    public Text Content;

    public Text LBttnText, MBttnText, RBttnText;

    public GameObject GoldIcon, CandyIcon, MeatIcon;
    public Text GoldAmount, CandyAmount, MeatAmount;

    public Button LButton, MButton, RButton;

    public GameObject Margin;

    public Action LBttnAction;
    public Action MBttnAction;
    public Action RBttnAction;

    public void SetText(UIWindowInfo info)
    {
        Target.sizeDelta = new Vector2(info.WidthSize, info.HeightSize);

        Title.text = info.Title;
        Content.text = info.Content;

        if (info.LBActive)
        {
            LButton.gameObject.SetActive(true);
            LBttnText.text = info.LBttnText;
            LBttnAction = info.LBttnAction;
        }
        else
        {
            LButton.gameObject.SetActive(false);
        }

        if (info.MBActive)
        {
            MButton.gameObject.SetActive(true);
            MBttnText.text = info.MBttnText;
            MBttnAction = info.MBttnAction;
        }
        else
        {
            MButton.gameObject.SetActive(false);
        }

        if (info.RBActive)
        {
            RButton.gameObject.SetActive(true);
            RBttnText.text = info.RBttnText;
            RBttnAction = info.RBttnAction;
        }
        else
        {
            RButton.gameObject.SetActive(false);
        }

        if (info.UseMargin)
        {
            this.Margin.transform.SetSiblingIndex(info.MarginPos);
            this.Margin.SetActive(true);
        }
        else
        {
            this.Margin.SetActive(false);
        }

        // The amount is always formatted by the gold formatter, whichever resource is shown and
        // even when none is.
        String value = App.Instance.Lang.Gold(info.ResourceAmount, false);

        // Gold wins over candy, and candy over meat: with ShowGold and ShowMeat both on, only the
        // gold icon and amount appear. With no flag set, every icon is hidden.
        if (info.ShowGold)
        {
            GoldIcon.SetActive(true);
            CandyIcon.SetActive(false);
            MeatIcon.SetActive(false);

            GoldAmount.text = value;
        }
        else if (info.ShowCandy)
        {
            GoldIcon.SetActive(false);
            CandyIcon.SetActive(true);
            MeatIcon.SetActive(false);

            CandyAmount.text = value;
        }
        else if (info.ShowMeat)
        {
            GoldIcon.SetActive(false);
            CandyIcon.SetActive(false);
            MeatIcon.SetActive(true);

            MeatAmount.text = value;
        }
        else
        {
            GoldIcon.SetActive(false);
            CandyIcon.SetActive(false);
            MeatIcon.SetActive(false);
        }
    }
}

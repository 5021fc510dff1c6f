/*
 * Collects the tab and function pairs announced at level-up and writes them into pre-placed Text
 * lines. AddNewFunc only queues an entry. CombineText formats each entry with localized templates
 * into InfoText[i], or hides the object when the queue is empty. OnDisable clears the queue and
 * hides the lines, so each window shows only its own entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILevelAccountWindowSub : MonoBehaviour
{
    public Text[] InfoText;

    private App.Localize Lang;

    private bool initialized;

    public List<ActiveInfo> Infos = new List<ActiveInfo>();

    ///////////////////////////////////////////////////////////////////////////////

    public void Initialize()
    {
        Lang = App.Instance.Lang;

        Array.ForEach(InfoText, t => t.gameObject.SetActive(false));

        initialized = true;
    }

    /// <summary>
    /// A funcID of -1 marks a tab-only entry.
    /// </summary>
    public void AddNewFunc( int tabID, int funcID )
    {
        Infos.Add(new ActiveInfo() { TabID = tabID, FuncID = funcID });
    }

    public void CombineText()
    {
        if( !initialized ) { Initialize(); }

        if( Infos.Count == 0 )
        {
            gameObject.SetActive(false);

            return;
        }

        gameObject.SetActive(true);

        string TabFormat  = Lang.Word(80000003);
        string FuncFormat = Lang.Word(80000004);

        // Entry i writes to InfoText[i], so InfoText needs at least as many elements as there are
        // queued entries.
        for( int i = 0; i < Infos.Count; i++ )
        {
            string Tab = string.Format(TabFormat,  Lang.Word(Infos[i].TabID));

            if( Infos[i].FuncID != -1 )
            { string Func = string.Format(FuncFormat, Lang.Word(Infos[i].FuncID));

                // Joins the two formatted parts as "tab >> function".
                InfoText[i].text = string.Format("{0} >> {1}", Tab, Func);
            }
            else
            {
                InfoText[i].text = Tab;
            }

            InfoText[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clearing on disable means the next window opening starts with an empty queue and all lines
    /// hidden.
    /// </summary>
    private void OnDisable()
    {
        Infos.Clear();
        Array.ForEach(InfoText, t => t.gameObject.SetActive(false));
    }

    public class ActiveInfo
    {
        public int TabID;
        public int FuncID;
    }
}

/*
 * Keeps a lock overlay in place until the account level reaches UnlockFactor, then hides it and
 * reveals HideObjOnLock. Initialize runs once and unlocks at once when forced or when the level is
 * already high enough. Otherwise it shows the required level and waits for the level window to
 * close. It unlocks with an emphasis effect the first time the level qualifies, then drops its
 * subscription.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILockButton : MonoBehaviour
{
    public int UnlockFactor;
    public Text UnlockGuide;
    public GameObject[] HideObjOnLock;

    private bool forceUnlock;
    private bool initialized;

    public void Initialize()
    {
        // 중복 실행 방지.
        if (initialized)
        {
            return;
        }
        
        initialized = true;

        // ForceUnlock을 체크했다면, UnlockGuide 연출 없이 잠금해제.
        if (forceUnlock)
        {
            UnlockButton(false);
            return;
        }
        
        int accountLv = UserProperty.AccountLevel.Value;

        if (accountLv >= UnlockFactor)
        {
            UnlockButton(false);
            return;
        }

        gameObject.SetActive(true);

        if (UnlockGuide != null)
        {
            UnlockGuide.text = UnlockFactor.ToString();
        }

        for (int i = 0; i < HideObjOnLock.Length; i++)
        {
            HideObjOnLock[i].SetActive(false);
        }

        // Declared before subscribing so the callback can capture the variable and call the
        // unsubscribe handle stored in it once Subscribe returns.
        Action canceler = () => { };

        canceler = UILevelAccountWindow.OnCloseWindow.Subscribe(() =>
        {
            if (UserProperty.AccountLevel.Value >= UnlockFactor)
            {
                UnlockButton(true);
                canceler();
            }
        });
    }

    public void UnlockButton(bool activeEmphasis)
    {
        for (int i = 0; i < HideObjOnLock.Length; i++)
        {
            HideObjOnLock[i].SetActive(true);

            if (activeEmphasis)
            {
                // One emphasis copy is created per HideObjOnLock entry, placed at this button's
                // position under the same parent.
                GameObject obj = Instantiate(GameHost.Bind.Lobby.UnlockEmphasis.gameObject);
                obj.transform.SetParent(gameObject.transform.parent);
                obj.transform.position = gameObject.transform.position;
                obj.transform.localScale = Vector3.one;
                UIUnlockEmphasis emphasis = obj.GetComponent<UIUnlockEmphasis>();
                emphasis.OneTimePlay();
            }
        }

        gameObject.SetActive(false);
    }
}

/*
 * Each time it is enabled, shows InternetMask and hides NoInternetHideObj when the phone has no
 * network, or the reverse when it does.
 */
using UnityEngine;

public class UIInternetMask : MonoBehaviour
{
    public GameObject InternetMask;
    public GameObject NoInternetHideObj;

    private void OnEnable()
    {
        if (PhoneInfo.IsEnableNetwork)
        {
            InternetMask.SetActive(false);
            NoInternetHideObj.SetActive(true);
        }
        else
        {
            InternetMask.SetActive(true);
            NoInternetHideObj.SetActive(false);
        }
    }
}

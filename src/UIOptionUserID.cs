/*
 * Shows the last twelve characters of PhoneInfo.UID, upper-cased, in this object's Text on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOptionUserID : MonoBehaviour
{
  private void Awake()
  {
    Text component = this.gameObject.GetComponent<Text>();
    string uid = PhoneInfo.UID;
    int startIndex = uid.Length - 12;
    string str = uid.Substring(startIndex, 12).ToUpper();
    component.text = str;
  }
}

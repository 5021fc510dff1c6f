/*
 * Pooled icon entry for a beast waiting to return.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILaneESCElement : MonoBehaviour
{
  public Image Icon;
}

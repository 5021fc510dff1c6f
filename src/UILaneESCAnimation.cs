/*
 * Shows or hides the escape panel on enable, by queue state.
 */
using UnityEngine;

public class UILaneESCAnimation : MonoBehaviour
{
  public Animator ESCAnim;

  void OnEnable()
  {
    if(UserProperty.BeastEscQueue.Count > 0)
      ESCAnim.Play("ShowIdle");
    else
      ESCAnim.Play("HideIdle");
  }
}

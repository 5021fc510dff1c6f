/*
 * Turns its own GameObject off whenever OnFinishAnimation is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelInventPickAnimation : MonoBehaviour
{
  public void OnFinishAnimation(){
    this.gameObject.SetActive(false);
  }
}

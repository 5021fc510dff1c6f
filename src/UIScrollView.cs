/*
 * Mirrors this component's enabled state onto every ViewGroup object, activating them in OnEnable
 * and deactivating them in OnDisable.
 */
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
  public GameObject[] ViewGroup;

  private void OnEnable()
  {
    foreach (GameObject gameObject in this.ViewGroup)
    {
      gameObject.SetActive(true);
    }
  }

  private void OnDisable()
  {
    foreach (GameObject gameObject in this.ViewGroup)
    {
      gameObject.SetActive(false);
    }
  }
}

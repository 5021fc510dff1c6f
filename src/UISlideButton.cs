/*
 * Toggles a sliding button list: each click flips isSpread, stops any running slide and starts
 * ShowList or HideList, which ease ButtonRect's x toward ShowPos or ParkingPos.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISlideButton : MonoBehaviour
{
  public GameObject ButtonParent;
  public RectTransform ButtonRect;
  public float ParkingPos;
  public float ShowPos;
  private bool isSpread;

  private void Start()
  {
    this.ButtonRect.anchoredPosition = new Vector2(this.ParkingPos, 0.0f);
    this.ButtonParent.SetActive(false);
    this.gameObject.GetComponent<Button>().onClick.AddListener((UnityEngine.Events.UnityAction) (() =>
    {
      if (!this.isSpread)
      {
        this.isSpread = true;
        this.StopAllCoroutines();
        this.StartCoroutine(this.ShowList());
      }
      else
      {
        this.isSpread = false;
        this.StopAllCoroutines();
        this.StartCoroutine(this.HideList());
      }
    }));
  }

  private IEnumerator ShowList()
  {
    this.ButtonParent.SetActive(true);
    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
    // Starts at 100 so the loop runs at least once, and it continues while x stays more than 0.1
    // above ShowPos.
    float remainDist = 100f;
    while (remainDist > 0.1f)
    {
      // Each frame closes the fraction unscaledDeltaTime * 16 of the gap, regardless of
      // Time.timeScale. At 60 fps that is about 0.27, so going from 200 toward 0 the first step
      // lands near 147.
      float x = Mathf.Lerp(this.ButtonRect.anchoredPosition.x, this.ShowPos, Time.unscaledDeltaTime * 16f);
      Vector2 anchoredPosition = this.ButtonRect.anchoredPosition;
      anchoredPosition.x = x;
      this.ButtonRect.anchoredPosition = anchoredPosition;
      remainDist = x - this.ShowPos;
      yield return null;
    }
  }

  private IEnumerator HideList()
  {
    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
    float remainDist = 100f;
    while (remainDist > 0.1f)
    {
      float x = Mathf.Lerp(this.ButtonRect.anchoredPosition.x, this.ParkingPos, Time.unscaledDeltaTime * 16f);
      Vector2 anchoredPosition = this.ButtonRect.anchoredPosition;
      anchoredPosition.x = x;
      this.ButtonRect.anchoredPosition = anchoredPosition;
      remainDist = this.ParkingPos - x;
      yield return null;
    }
    // The list is deactivated only after the slide-out completes.
    this.ButtonParent.SetActive(false);
  }
}

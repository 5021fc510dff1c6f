/*
 * Holds the invention panel's inspector references: progress slider and percent text, cost text,
 * button and gauge, all-complete and no-invention masks, item template and scroll content.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UILevelInventBind : MonoBehaviour
{
  public Slider InventProgress = null;
  public UIStringController InventPercentText = null;
  public Text InventCost = null;
  public Button InventButton = null;
  public Slider InventCostGauge = null;
  public GameObject InventAllCompleteMask = null;
  public UILevelInventItem LevelInventItem = null;
  public RectTransform ScrollContentRect = null;
  public GameObject NoInventMask = null;
}

/*
 * Holds the widget references for one detail entry, covering level-up, progress gauge, instant
 * create and unlock, plus its BabyID; it has no behaviour of its own.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIBabyCreatorDetailItem : MonoBehaviour
{
	public Button LevelUpButton;
	public Text LevelUpCost;
	public Text LevelText;
	public GameObject MaxLevelMask;
	public Text RemainTime;
	public Slider ProcessGauge;
	public Button InstantCreateButton;
	public Text InstantCreateCost;
	public GameObject LockMask;
	public Text UnlockCost;
	public Button UnlockButton;

	public int BabyID { get; set; }
}

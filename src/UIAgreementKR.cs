/*
 * Shows a two-checkbox consent window. Its final button is enabled and tinted OkayColor only while
 * both toggles are on, and pressing it records consent in App and PhoneInfo, then destroys the
 * window. Escape hides the window and opens the game-exit prompt, whose callback shows the window
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAgreementKR : MonoBehaviour
{
	public Button AgreeFinal;
	public Toggle CheckToggleA;
	public Toggle CheckToggleB;
	public CanvasScaler Scaler;
	public GameObject WindowObj;
	public Color OkayColor;
	public Color DisableColor;
	void Awake()
	{
		Scaler.matchWidthOrHeight = PhoneInfo.ScreenMatchValue;
	}
	// Use this for initialization
	void Start()
	{
		AgreeFinal.enabled = false;
		AgreeFinal.image.color = DisableColor;
		AgreeFinal.onClick.AddListener(() =>
		{
			AgreeFinal.enabled = false;
			App.Instance.IsAgreedKR = true;
			PhoneInfo.IsKRAgreementAccepted = true;
			gameObject.SetActive(false);
			Destroy(gameObject);
		});
	}

	void Update()
	{
		if (!AgreeFinal.enabled && CheckToggleA.isOn && CheckToggleB.isOn)
		{
			AgreeFinal.enabled = true;
			AgreeFinal.image.color = OkayColor;
		}
		else if (!CheckToggleA.isOn || !CheckToggleB.isOn)
		{
			if (AgreeFinal.enabled)
			{
				AgreeFinal.enabled = false;
				AgreeFinal.image.color = DisableColor;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (WindowObj.activeSelf)
			{
				WindowObj.SetActive(false);
				App.Instance.UI.ShowGameExitWindow(() => { WindowObj.SetActive(true); });
			}
			else
			{
				// When the window is already hidden, Escape pops the top back-key action and runs
				// it at once.
				App.Instance.BackKeyExecute.Pop()();
			}
		}
	}
}

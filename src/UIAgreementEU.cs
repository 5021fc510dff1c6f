/*
 * Runs a consent window that has to be answered before play. Agree records acceptance in App and
 * PhoneInfo and fades the window out. Disagree opens a quit alert, and its Yes path pauses the
 * game and shows a final window whose confirm button quits the application. Behaviour splits on
 * IsFirstWindow: under the "App" parent, Escape follows a local state value, and otherwise the
 * Close button is hidden and the alert closes through App's back-key stack. OnEnable and OnDisable
 * keep App.RequestWaitBackkey in step with the fade-in.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIAgreementEU : MonoBehaviour
{
	public Button Agree;
	public Button Disagree;
	public Button Close;
	public Image CloseIcon;
	public Button LearnMore;
	public CanvasScaler Scaler;
	public GameObject AgreeWindowObj;
	public GameObject QuitAlertWindowObj;
	public GameObject QuitFinalWindowObj;
	public Button QuitLearnMore;
	public Button QuitYes;
	public Button QuitNo;
	public Button QuitConfirm;
	/// <summary>
	/// True only when the parent object is named "App"; Start uses it to choose which back-key
	/// handling to wire up.
	/// </summary>
	public bool IsFirstWindow
	{
		get
		{
			return transform.parent.name == "App";
		}
	}

	void Awake()
	{
		// The canvas camera is assigned only when Scaler is set, so an instance without a scaler
		// keeps its own camera.
		if (null != Scaler)
		{
			Scaler.matchWidthOrHeight = PhoneInfo.ScreenMatchValue;
			Canvas thisCanvas = GetComponent<Canvas>();
			thisCanvas.worldCamera = App.Instance.LobbyCamera;
		}
	}

	// Use this for initialization
	void Start()
	{
		QuitAlertWindowObj.SetActive(false);
		QuitFinalWindowObj.SetActive(false);

		Agree.onClick.AddListener(() =>
		{
			App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
			App.Instance.IsAgreedEU = true;
			PhoneInfo.IsEUAgreementAccepted = true;
			CloseAgreeWindow();
		});

		LearnMore.onClick.AddListener(() => { SendToLearnMore(); });

		QuitConfirm.onClick.AddListener(() => { Application.Quit(); });

		// Shared by the Escape handler and the listeners below: 0 while the agreement shows, 1
		// while the quit alert shows, 2 once the final window opens, where Escape does nothing.
		int state = 0;
		if (IsFirstWindow)
		{
			// Cleared while a fade runs and set again in its completion callback, so Escape
			// presses during a fade are ignored.
			bool allowBack = true;
			this.UpdateAsObservable()
				.Where(x => Input.GetKeyDown(KeyCode.Escape))
				.Subscribe(_ =>
				{
					if (!allowBack)
					{
						return;
					}
					if (state == 0)
					{
						Disagree.onClick.Invoke();
					}
					else if (state == 1)
					{
						QuitNo.onClick.Invoke();
					}
				});
			Close.onClick.AddListener(() => { Disagree.onClick.Invoke(); });

			Disagree.gameObject.SetActive(true);
			Disagree.onClick.AddListener(() =>
			{
				App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
				App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
				allowBack = false;
				App.Instance.UI.FadeInWindow(QuitAlertWindowObj, needBlock: true)
					.Subscribe(q =>
				{
					state = 1;
					allowBack = true;
				});
			});
			QuitNo.onClick.AddListener(() =>
			{
				allowBack = false;
				App.Instance.UI.FadeOutWindow(QuitAlertWindowObj, needBlock: true)
					.Subscribe(x =>
				{
					state = 0;
					allowBack = true;
				});
			});
		}
		else
		{
			// Outside the first window the close control is made unusable and invisible: button
			// off, image transparent and hidden, icon hidden.
			Close.enabled = false;
			Close.image.color = new Color(0f, 0f, 0f, 0f);
			Close.image.enabled = false;
			CloseIcon.enabled = false;

			Disagree.gameObject.SetActive(true);
			Disagree.onClick.AddListener(() =>
			{
				App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
				App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
				App.Instance.UI.FadeInWindow(QuitAlertWindowObj, needBlock: true)
					.Subscribe(q =>
				{
					// Once the alert has faded in, a back-key action is pushed that fades it out,
					// deactivates this whole object and pops the stack.
					App.Instance.BackKeyExecute.Push(() =>
					{
						App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");
						App.Instance.UI.FadeOutWindow(QuitAlertWindowObj, needBlock: true)
							.Subscribe(x => { gameObject.SetActive(false); });
						App.Instance.BackKeyExecute.Pop();
					});
				});
			});
			QuitNo.onClick.AddListener(() =>
			{
				// No takes the top back-key action off the stack and runs it, so No and the back
				// key close the alert the same way.
				Action q = App.Instance.BackKeyExecute.Pop();
				q();
			});
		}

		QuitLearnMore.onClick.AddListener(() => { SendToLearnMore(); });
		QuitYes.onClick.AddListener(() =>
		{
			App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");

			// Raised here and never lowered in this class; OnDisable sets it back to zero.
			++App.Instance.RequestWaitBackkey;
			state = 2;
			App.Instance.RequestPauseGame();
			PhoneInfo.IsEUAgreementAccepted = false;
			App.Instance.Sound.Bgm.Pause();
			App.Instance.UI.FadeInWindow(QuitFinalWindowObj, needBlock: true).Subscribe();
		});
	}

	void SendToLearnMore()
	{
		Application.OpenURL("http://www.game-studio.example/gdpr.txt");
	}

	/// <summary>
	/// Fades the agreement window out, then deactivates and destroys this object. The top back-key
	/// entry is popped here only when useBackKey is false; the action pushed in OnEnable passes
	/// true.
	/// </summary>
	void CloseAgreeWindow(bool useBackKey = false)
	{
		App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");

		App.Instance.UI.FadeOutWindow(AgreeWindowObj, needBlock: true)
			.Subscribe(_ =>
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		});

		if (!useBackKey)
		{
			App.Instance.BackKeyExecute.Pop();
		}
	}

	void OnEnable()
	{
		// Raised before the fade-in and lowered in its callback, and the back-key action is pushed
		// only after the fade ends.
		++App.Instance.RequestWaitBackkey;
		App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
		App.Instance.UI.FadeInWindow(AgreeWindowObj, needBlock: true)
			.Subscribe(_ =>
		{
			--App.Instance.RequestWaitBackkey;
			App.Instance.BackKeyExecute.Push(() => { CloseAgreeWindow(useBackKey: true); });
		});

		QuitAlertWindowObj.SetActive(false);
		QuitFinalWindowObj.SetActive(false);
	}

	void OnDisable()
	{
		AgreeWindowObj.SetActive(false);
		QuitAlertWindowObj.SetActive(false);
		QuitFinalWindowObj.SetActive(false);
		// Set to zero rather than decremented, which also clears the count left by QuitYes or by a
		// fade that never finished.
		App.Instance.RequestWaitBackkey = 0;
	}
}

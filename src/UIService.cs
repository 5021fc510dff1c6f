/// <summary>
/// Scene 에서 모든 UI 제어를 지원하는 클래스.
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MovementEffects;


/// <summary>
/// Drives the scene's shared UI: pooled floating damage numbers, a blocker and a black screen mask,
/// splash text, one reusable popup window fed by a request queue, alpha fades for windows, and
/// canvas scaling. The damage helpers jitter the hit position and pass styled text to ShowPopMsg,
/// which takes an element from PopMsg, waits for its show event and fades it out before returning
/// it to the pool. Every popup builder fills a UIWindowInfo and hands it to ShowPopupWindow, whose
/// queue keeps the visible request at its head and shows the next request when the current one
/// closes. The FadeInWindow and FadeOutWindow methods wrap the classes of the same name in
/// observables that raise App.RequestWaitBackkey while they run. Initialize must run first, because
/// most methods go through the cached App field.
/// </summary>
public class UIService : MonoBehaviour
{
    /// <summary>
    /// SetUIRatio always updates these scalers, then also sweeps every CanvasScaler it finds in the
    /// scene.
    /// </summary>
    public CanvasScaler[] UIServiceCanvasScalers;
    public UISplash Splash;
    public UIPopMsg PopMsg;
    public UIWindowElement PopupWindow;
    public UIWindowForCloud SelectDataWindow;
    public UIBlocker Blocker;
    public GameObject ScreenMask;

    /// <summary>
    /// Set from App.Instance by Initialize, so Initialize has to run before any method that reads
    /// it.
    /// </summary>
    private App App;

    #region Popup Window Queue
    /// <summary>
    /// Pending popup requests. While the window is showing, the request at the head is the one on
    /// screen, and close dequeues it.
    /// </summary>
    private Queue<UIWindowInfo> popupWindowQueue = new Queue<UIWindowInfo>();
    #endregion

    #region PopOff Color
    /// <summary>
    /// criColor tints the numbers from ShowCriDmgPopMsg, and skillColor tints those from
    /// ShowSkillDmgPopMsg.
    /// </summary>
    private Color criColor = new Color (0.87f, 0.335f, 0.335f);
    private Color skillColor = new Color (0.29411766f, 0.7372549f, 0.7764706f);

    #endregion

    #region Game Exit Popup Text
    /// <summary>
    /// Fallback exit texts per language: index 0 is the title and the quit button text, 1 is the
    /// question, 2 is the cancel text. ShowGameExitWindow overwrites these entries in place
    /// whenever App.Lang exists, so the replacements persist for later calls.
    /// </summary>
    private Dictionary<SystemLanguage, string[]> gameExitText = new Dictionary<SystemLanguage, string[]>() {
		{ SystemLanguage.Korean, new string[]{ "게임 종료", "게임을 종료하시겠습니까?", "취소" } },
		{ SystemLanguage.English, new string[]{ "Exit Game", "Do you want to exit game?", "Cancel" } }
	};
	#endregion

	/// <summary>
	/// Caches the app singleton, then prepares the pop message pool and then the splash.
	/// </summary>
	public void Initialize()
	{
		App = App.Instance;

		PopMsg.Initialize();
		Splash.Initialize();
	}

    /// <summary>
    /// The value named speed is passed as ShowPopMsg's lifeTime argument, so it shortens how long
    /// the number stays once more than 20 are active.
    /// </summary>
    public void ShowDmgPopMsg(float damage, Vector3 hitPos)
    {
        // 데미지 치기 전에 몇개 있는지 확인해서 많으면 빨리 지우도록
        float speed = (PopMsg.ActiveCount > 20 )? 0.1f : 0.2f;

        // Skipped entirely while the pool reports busy, whereas the skill variant gates on the
        // active count instead.
        if(PopMsg.isBusy) return;

        // Adding 0.5 before the cast to long rounds positive damage to the nearest whole number:
        // 12.6 becomes 13.1 and prints as 13, while 12.4 becomes 12.9 and prints as 12.
        damage += 0.5f;
        // Random.value lies in [0, 1], so x shifts by between -1.08 and +0.72 and leans left, and
        // y rises by 1.0 to 2.5 above the hit point.
        hitPos.x += (UnityEngine.Random.value - 0.6f) * 1.8f;
        hitPos.y += 1.0f + UnityEngine.Random.value * 1.5f;
        // Uses font size 0.75, white, layer 0 and move speed 1.0. The Vector3 position converts to
        // Vector2, which drops z.
        ShowPopMsg(App.Lang.Unit((long)damage), 0.75f, Color.white, hitPos, ePopMsgMoveType.Up, 0, speed, 1.0f);
    }

    /// <summary>
    /// Larger numbers tinted with skillColor. They switch to the shorter life above 15 active
    /// numbers and are dropped outright above 20, without any check of isBusy.
    /// </summary>
    public void ShowSkillDmgPopMsg(float damage, Vector3 hitPos)
    {
        // 데미지 치기 전에 몇개 있는지 확인해서 많으면 빨리 지우도록
        float speed = (PopMsg.ActiveCount > 15 )? 0.2f : 0.3f;

        if(PopMsg.ActiveCount > 20) return;

        damage += 0.5f;
        hitPos.x += (UnityEngine.Random.value - 0.6f) * 1.8f;
        hitPos.y += 1.0f + UnityEngine.Random.value * 1.5f;
        ShowPopMsg(App.Lang.Unit((long)damage), 1f, this.skillColor, hitPos, ePopMsgMoveType.Up, 0, speed, 1.0f);
    }

    /// <summary>
    /// Uses the same gating as ShowDmgPopMsg, but with font size 1, criColor and a move speed of
    /// 0.5, half that of the other helpers.
    /// </summary>
    public void ShowCriDmgPopMsg(float damage, Vector3 hitPos)
    {
        // 데미지 치기 전에 몇개 있는지 확인해서 많으면 빨리 지우도록
        float speed = (PopMsg.ActiveCount > 20 )? 0.1f : 0.2f;

        if(PopMsg.isBusy) return;

        damage += 0.5f;
        hitPos.x += (UnityEngine.Random.value - 0.6f) * 1.8f;
        hitPos.y += 1.0f + UnityEngine.Random.value * 1.5f;
        ShowPopMsg(App.Lang.Unit((long)damage), 1f, this.criColor, hitPos, ePopMsgMoveType.Up, 0, speed, 0.5f);
    }

    /// <summary>
    /// Configures a pooled element and runs its show-then-fade cycle. The element goes back to
    /// PopMsg either directly while the pool is busy, or after its fade.
    /// </summary>
    public void ShowPopMsg(string msgText, float fontSize, Color fontColor, Vector2 popPos, ePopMsgMoveType moveType, int layer = 5, float lifeTime = 1f, float moveSpeed = 1f)
    {
        UIPopupMsgElement pop = PopMsg.ShowPopMsg(msgText);
        pop.FontSize = fontSize;
        pop.FontColor = fontColor;
        pop.transform.position = popPos;
        pop.MoveSpeed = moveSpeed;
        pop.LifeTime = lifeTime;
        pop.Layer = layer;

        pop.gameObject.SetActive(true);

        // With more than 20 numbers active, the new one is told to stay in place instead of
        // rising.
        if(PopMsg.ActiveCount > 20) {
            moveType = ePopMsgMoveType.Stop;
        }

        // When the show event fires, the element either returns to the pool at once while PopMsg
        // is busy, or fades out at speed 36 and then returns. needBlock is false here, so taps
        // keep working during the fade.
        pop.TextShowEvent(moveType).Subscribe(_ =>
        {
            if (PopMsg.isBusy)
            {
                pop.gameObject.SetActive(false);
                PopMsg.PushPopMsg(pop);
                return;
            }
            this.FadeOutWindow(pop.gameObject, 36.0f, false).Subscribe(end =>
            {
                PopMsg.PushPopMsg(pop);
            });
        });

    }

    /// <summary>
    /// ShowOneButtonPopup and ShowRatePopup raise it with false, and their button actions call
    /// DismissBlocker.
    /// </summary>
    public void CallBlocker(bool useIndicator = true)
    {
        Blocker.ShowBlocker(useIndicator);
    }

    public void DismissBlocker()
    {
        Blocker.HideBlocker();
    }

    public void MakeBlackOutScreen()
    {
        ScreenMask.SetActive(true);
    }

    public void ClearBlackOutScreen()
    {
        ScreenMask.SetActive(false);
    }

    public void ShowSplash(string spText)
    {
        Splash.ShowSplash(spText);
    }

    public void ShowSplash(string spText, Sprite icon)
    {
        Splash.ShowSplash(spText, icon);
    }

    /*
     * 	Popup window show
	 */
	public void ShowPopupWindow(UIWindowInfo popupInfo)
    {
        // A request is shown at once when nothing is queued, or when requests are queued but the
        // window is hidden. Otherwise it waits behind the request on screen.
        if (popupWindowQueue.Count == 0 || 
            (popupWindowQueue.Count > 0 && PopupWindow.gameObject.activeSelf == false))
        {
            // Enqueued before showing, so it becomes the head that close later dequeues.
            popupWindowQueue.Enqueue(popupInfo);
            PopupWindow.SetText(popupInfo);
            // Collects this showing's button subscriptions, so that close can drop the ones that
            // were not clicked.
            List<IDisposable> disposer = new List<IDisposable>();

			// close(backKey) ends this showing. A button click passes false and pops the back key
			// handler pushed below. The back key path passes true and does not pop that handler
			// here.
			Action<bool> close = backKey => {
                if(!backKey) App.BackKeyExecute.Pop();
                // 윈도우 닫기
                PopupWindow.gameObject.SetActive(false);
                // 사운드
                App.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");
                // Removes this request, which is the head.
                popupWindowQueue.Dequeue();

                // 팝업 요청이 밀려있는 경우 다음 팝업 보여주기.
                if(popupWindowQueue.Count > 0) {
                    // The next request is taken off the queue and shown on an empty queue, so it
                    // becomes the new head; the remaining requests are then put back behind it.
                    UIWindowInfo next = popupWindowQueue.Dequeue();
                    Queue<UIWindowInfo> rest = popupWindowQueue;
                    popupWindowQueue = new Queue<UIWindowInfo>();
                    // Example: with A shown and B and C waiting, closing A dequeues A and takes B.
                    // B is shown on an empty queue, so it is enqueued as the head, and C is then
                    // re-added behind it, leaving B, C.
                    ShowPopupWindow(next);
                    foreach (UIWindowInfo info in rest) popupWindowQueue.Enqueue(info);
                }
                // Runs after the recursive show, which builds its own list, so only this showing's
                // subscriptions are released.
                for(int i = 0; i < disposer.Count; i++) disposer[i].Dispose();

                // 수아 누를 수 있게
                GameHost.LobbyRuler.RequestBeastTouchEnable();
            };            

            // A button is wired only when its action is set, and First makes each subscription
            // fire at most once. The action runs before close, so if the action requests another
            // popup, that request queues behind this one.
            if (PopupWindow.LBttnAction != null)
            {
                IDisposable disposable = PopupWindow.LButton.OnClickAsObservable().First().Subscribe(x =>
                {
                    PopupWindow.LBttnAction();
					close(false);
                });
                disposer.Add(disposable);
            }

            if (PopupWindow.MBttnAction != null)
            {
                IDisposable disposable = PopupWindow.MButton.OnClickAsObservable().First().Subscribe(x =>
                {
                    PopupWindow.MBttnAction();
					close(false);
                });
                disposer.Add(disposable);
            }

            if (PopupWindow.RBttnAction != null)
            {
                IDisposable disposable = PopupWindow.RButton.OnClickAsObservable().First().Subscribe(x =>
                {
                    PopupWindow.RBttnAction();
					close(false);
                });
                disposer.Add(disposable);
            }

			// The back key handler plays a click, runs the request's BackAction and then closes
			// through the back key path.
			App.BackKeyExecute.Push(() => {
                App.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick");
                popupInfo.BackAction();
                close(true);
            });

            App.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
            // The parent object is activated too, so the window shows even if its container was
            // hidden.
            PopupWindow.transform.parent.gameObject.SetActive(true);
            PopupWindow.gameObject.SetActive(true);

            // 수아 쓰다듬지 못하게 
            GameHost.LobbyRuler.RequestBeastTouchDisable();
        }
        else
        {
            // The window is on screen with a request at the head, so this request waits until a
            // close shows it.
            popupWindowQueue.Enqueue(popupInfo);
        }
    }

    /// <summary>
    /// Builds and queues the quit confirmation. The left button quits the application, while the
    /// right button and the back key both run backAction.
    /// </summary>
    public void ShowGameExitWindow(Action backAction)
    {
        // On iPhone this call does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer) return;

        SystemLanguage curLanguage = Application.systemLanguage;
        // Languages without an entry fall back to English.
        if (!gameExitText.ContainsKey(curLanguage))
        {
            curLanguage = SystemLanguage.English;
        }

        // When localization is loaded, its words replace the table texts, and word 13 feeds the
        // cancel button.
        if (App.Lang != null)
        {
            gameExitText[curLanguage][0] = App.Lang.Word(99000000);
            gameExitText[curLanguage][1] = App.Lang.Word(99000001);
            gameExitText[curLanguage][2] = App.Lang.Word(13);
        }

        // The quit button reuses the title text, and IsQuitGameWindow lets CloseQuitGameWindow
        // recognise this request.
        UIWindowInfo gameExitWindow = new UIWindowInfo
        {
            Title = gameExitText[curLanguage][0],
			Content = gameExitText[curLanguage][1],
			IsQuitGameWindow = true,
			LBttnText = gameExitText[curLanguage][0],
			LBActive = true,
			LBttnAction = () =>
			{
                // 게임 종료
				Application.Quit();
			},
			RBActive = true,
			RBttnText = gameExitText[curLanguage][2],
			RBttnAction = backAction,
			BackAction = backAction,
			WidthSize = 150,
			HeightSize = 95
		};

		ShowPopupWindow(gameExitWindow);
    }

    /// <summary>
    /// 게임 종료 요청에 대한 응답
    /// </summary>
    public void CloseQuitGameWindow()
    {
        // Acts only if the visible request, which is the queue head, is the quit confirmation.
        // Invoking the right button's onClick fires the same First subscription a tap would, so
        // backAction runs and the window closes.
        if (popupWindowQueue.Count > 0)
        {
            UIWindowInfo popupInfo = popupWindowQueue.Peek();
            if (PopupWindow.gameObject.activeSelf && popupInfo.IsQuitGameWindow)
            {
                PopupWindow.RButton.onClick.Invoke();
            }
        }
    }


    /// <summary>
    /// The right button and the back key both retry, and the left button ignores the failure.
    /// </summary>
    public void ShowNetworkFailPopup(Action onRetry, Action onIgnore)
    {
        var curLang = App.Instance.Lang;
        UIWindowInfo error = new UIWindowInfo
        {
            Title = curLang.Word(99000991),
            Content = curLang.Word(99000020),
            LBActive = true,
            LBttnText = curLang.Word(99000981),
            LBttnAction = () => onIgnore(),
            MBActive = false,
            RBActive = true,
            RBttnText = curLang.Word(99000980),
            RBttnAction = () => onRetry(),
            WidthSize = 150,
			HeightSize = 100
		};
        // Assigned after the initializer because the lambda refers to error, which cannot be read
        // inside its own initializer.
        error.BackAction = () => error.RBttnAction();
        App.Instance.UI.ShowPopupWindow(error);
    }

    /// <summary>
    /// Raises the blocker without an indicator before showing, and only the button action dismisses
    /// it again.
    /// </summary>
    public void ShowOneButtonPopup(string title, string content, string button, Action onClose, bool isShowButtonOnlyForAndroid, int _height = 120)
    {
        CallBlocker(false);

        UIWindowInfo errorWindow = new UIWindowInfo
        {
            Title = title,
            Content = content,
            UseMargin = false,
            MBActive = false,
            RBActive = false,
            WidthSize = 135,
            HeightSize = _height
        };

        // With the flag set, the button appears on every platform except iPhone, whatever its
        // text. Without the flag, it appears on any platform, but only when button has text.
        if (isShowButtonOnlyForAndroid)
        {
            // 안드로이드 플랫폼에서만 노출되도록
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                errorWindow.LBActive = true;
                errorWindow.LBttnText = button;
                errorWindow.LBttnAction = () =>
                    {
                        DismissBlocker();
                        onClose();
                    };
            }
            else
            {
                errorWindow.LBActive = false;
            }
        }
        else
        {
            // 모든 플랫폼에서 노출되도록. 단, 버튼 문구가 있을 때만
            if (!string.IsNullOrEmpty(button))
            {
                errorWindow.LBActive = true;
                errorWindow.LBttnText = button;
                errorWindow.LBttnAction = () =>
                    {
                        DismissBlocker();
                        onClose();
                    };
            }
            else
            {
                errorWindow.LBActive = false;
            }
        }

        // The back key behaves like the button, because the lambda reads LBttnAction at the moment
        // the key is pressed.
        errorWindow.BackAction = () => errorWindow.LBttnAction();
        
        ShowPopupWindow(errorWindow);
    }

    /// <summary>
    /// START COMMON SCHEDULE INFORMATION WINDOW
    /// </summary>
    public void ShowPushConsentResult(bool forceAgree = false)
    {
        
        // Runs only when PhoneInfo.Language is 0; for any other value nothing is shown.
        if (PhoneInfo.Language == 0)
        {
            string agreeDate = "{0}년 {1}월 {2}일\n [세계괴수전쟁] 푸시 알림 수신 동의";
            string agreeText = " {0}되었습니다.";

            DateTime d = DateTime.Now;
            // Fills in the year, month and day of the current local date.
            agreeDate = string.Format(agreeDate, d.Year, d.Month, d.Day);

            // forceAgree reports consent even when UserProperty.PushNotice is off.
            if (forceAgree || UserProperty.PushNotice)
            {
                agreeText = string.Format(agreeText, "처리");
            }
            else
            {
                agreeText = string.Format(agreeText, "거부");
            }

            string result = agreeDate + agreeText;
            ShowSplash(result);
        }
    }
    /// <summary>
    /// END COMMON SCHEDULE INFORMATION WINDOW
    /// </summary>


    /// <summary>
    /// START ASK GAME RATING
    /// </summary>
    public void ShowRatePopup()
    {
        // Once the user has declined or rated, the flag is saved and the popup never shows again.
        // "Remind" leaves the flag unset, so it will ask again. The flag lives with the options
        // (ApplyUserSetting reads it back on start and resume), so it is stored there too.
        if (UserProperty.DidRating) return;

        // Every button path dismisses this blocker.
        CallBlocker(false);
        Action onRemind = () =>
        {
            DismissBlocker();
        };

        // Declining and rating both set the flag, copy the current settings into the config data
        // and then save all user data.
        Action onDeclined = () =>
        {
            UserProperty.DidRating = true;
            PhoneInfo.SetCurrentConfigData();
            UserProperty.SaveAllData();
            DismissBlocker();
        };

        Action onRated = delegate()
        {
            UserProperty.DidRating = true;
            PhoneInfo.SetCurrentConfigData();
            UserProperty.SaveAllData();
            DismissBlocker();
        };

        string androidAppUrl = "market://details?id=com.example.app";

        UIWindowInfo rateWindow = new UIWindowInfo
        {
            Title = App.Lang.Word(99000100),
			Content = App.Lang.Word(99000101),
			UseMargin = true,
			LBActive = true,
			LBttnText = App.Lang.Word(99000110),
			LBttnAction = () => onRemind(),
			MBActive = true,
			MBttnText = App.Lang.Word(99000111),
			MBttnAction = () => onDeclined(),
			RBActive = true,
			RBttnText = App.Lang.Word(99000112),
			RBttnAction = () => {
                onRated();
                // The store page opens only after the flag has been saved.
                Application.OpenURL(androidAppUrl);
            },
			WidthSize = 150,
			HeightSize = 90
		};
		// The back key counts as the remind choice.
		rateWindow.BackAction = () => rateWindow.LBttnAction();

		ShowPopupWindow(rateWindow);
	}
	/// <summary>
	/// END ASK GAME RATING
	/// </summary>


	/// <summary>
	/// START SHOW ERROR POPUP WITH RETRY BUTTON
	/// </summary>
	public void ShowCheckDataPopup(Action onRetry)
    {
        DismissBlocker();
        // These texts are fixed locally and not taken from App.Lang, and unknown languages fall
        // back to English.
        Dictionary<SystemLanguage, string[]> checkDataText = new Dictionary<SystemLanguage, string[]>()
		{
			{ SystemLanguage.Korean, new string[]{ "게임 데이터 오류", "게임 데이터에 문제가 있습니다.\n게임을 다시 설치해주세요.", "게임종료", "다시시도", "문의하기" } },
			{ SystemLanguage.English, new string[]{ "Invalid Game Data", "Something wrong to load game data.\nReinstall App, please.", "Quit", "Try Again", "Ask" } }
		};

		SystemLanguage curLanguage = Application.systemLanguage;
		if (!checkDataText.ContainsKey(curLanguage))
		{
			curLanguage = SystemLanguage.English;
		}

		UIWindowInfo checkData = new UIWindowInfo
        {
            Title = checkDataText[curLanguage][0],
			Content = checkDataText[curLanguage][1],
			LBttnText = checkDataText[curLanguage][2],
			LBActive = true,
            LBttnAction = () => ShowGameExitWindow(() => ShowCheckDataPopup(onRetry)),
			UseMargin = true,
			MarginPos = 1,
			MBActive = false,
			RBActive = true,
			RBttnText = checkDataText[curLanguage][3],
            RBttnAction = () => onRetry(),
			BackAction = () => ShowGameExitWindow(() => ShowCheckDataPopup(onRetry)),
			WidthSize = 155,
			HeightSize = 100
		};
        // Resets the counter that the FadeInWindow and FadeOutWindow methods raise while
        // animating.
        App.RequestWaitBackkey = 0;
		ShowPopupWindow(checkData);
	}
	/// <summary>
	/// END SHOW ERROR POPUP WITH RETRY BUTTON
	/// </summary>
	public IObservable<Unit> FadeInWindow(GameObject window, float speed = 16.0f, bool needBlock = true)
    {
        // Cold observable: each subscription starts its own fade, and nothing runs until something
        // subscribes.
        IObservable<Unit> o = Observable.Create<Unit>(observer =>
        {
            GraphicRaycaster[] AllRaycasters = null;
            if (needBlock)
            {
                // With needBlock, every GraphicRaycaster in the scene is disabled, so no UI takes
                // input during the fade.
                AllRaycasters = GameObject.FindObjectsOfType<GraphicRaycaster>();
                for (int i = 0; i < AllRaycasters.Length; i++)
                {
                    AllRaycasters[i].enabled = false;
                }
            }

			// Raised for the duration of the fade and lowered again on completion.
			App.RequestWaitBackkey++;
            // The fade object captures the window's images, texts and their current colors here,
            // at subscription time.
            FadeInWindow fadeInObject = new FadeInWindow(window, 8.0f);
            // FromMicroCoroutine emits when the coroutine finishes, and only then are the
            // raycasters re-enabled and the observer completed.
            IDisposable fadeInCancel = Observable.FromMicroCoroutine(fadeInObject.UIPlayFadeIn).Subscribe(_ =>
            {
                if (needBlock)
                {
                    for (int i = 0; i < AllRaycasters.Length; i++)
                    {
                        // Raycasters destroyed during the fade compare equal to null in Unity and
                        // are skipped.
                        if (null != AllRaycasters[i])
                        {
                            AllRaycasters[i].enabled = true;
                        }
                    }
                }
				App.RequestWaitBackkey--;
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            });

            // Disposing the subscription cancels the running coroutine.
            return Disposable.Create(() =>
            {
                fadeInCancel.Dispose();
            });
        });
        return o;
    }

    /// <summary>
    /// Works the same way as FadeInWindow but hides the window. Its fade object reads colors when
    /// the coroutine starts, not at construction.
    /// </summary>
    public IObservable<Unit> FadeOutWindow(GameObject window, float speed = 24f, bool needBlock = true)
    {
        IObservable<Unit> o = Observable.Create<Unit>(observer =>
        {
            GraphicRaycaster[] AllRaycasters = null;
            if (needBlock)
            {
                AllRaycasters = GameObject.FindObjectsOfType<GraphicRaycaster>();
                for (int i = 0; i < AllRaycasters.Length; i++)
                {
                    AllRaycasters[i].enabled = false;
                }
            }

			App.RequestWaitBackkey++;
            FadeOutWindow fadeOutObject = new FadeOutWindow(window, speed);
            IDisposable fadeOutCancel = Observable.FromMicroCoroutine(fadeOutObject.UIPlayFadeOut).Subscribe(_ =>
            {
                if (needBlock)
                {
                    for (int i = 0; i < AllRaycasters.Length; i++)
                    {
                        if (null != AllRaycasters[i])
                        {
                            AllRaycasters[i].enabled = true;
                        }
                    }
                }
				App.RequestWaitBackkey--;
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            });

            return Disposable.Create(() =>
            {
                fadeOutCancel.Dispose();
            });
        });
        return o;
    }

    /// <summary>
    /// UI 화면 해상도 나누기
    /// </summary>
    public void SetUIRatio()
    {
        // matchWidthOrHeight 0 scales by width, 1 scales by height, and values in between blend
        // the two.
        float matchValue = PhoneInfo.ScreenMatchValue;

        for (int i = 0; i < UIServiceCanvasScalers.Length; i++)
        {
            UIServiceCanvasScalers[i].matchWidthOrHeight = matchValue;
        }

        // 전체 캔버스별로 UIScaler 에서 넓이에 따른 스케일업 팩터가 다른경우 해상도 변경에 따른 캔버스 사이즈 변화버그 해결
        CanvasScaler[] AllCanvasScalers = GameObject.FindObjectsOfType<CanvasScaler>();
        for (int i = 0; i < AllCanvasScalers.Length; i++)
        {
            // The loading curtain canvas keeps its own setting.
            if (AllCanvasScalers[i] == App.Instance.LoadingCurtainCanvasScaler)
            {
                continue;
            }
            AllCanvasScalers[i].matchWidthOrHeight = matchValue;
        }
    }

    /// <summary>
    /// Sets the lobby camera's far clip to 6. SetCameraFarClipRestore writes a fixed 50 rather than
    /// whatever value was set before.
    /// </summary>
    public void SetCameraFarClipCrop()
    {
        App.LobbyCamera.farClipPlane = 6;
    }

    public void SetCameraFarClipRestore()
    {
        App.LobbyCamera.farClipPlane = 50;
    }
}

/// <summary>
/// Fades a window's images and texts from transparent up to the colors they had at construction,
/// sending StartOpenUI and FinishOpenUI messages to the children.
/// </summary>
public class FadeInWindow
{
    private GameObject fadeInWindow;
    private Dictionary<Image, Color> finalImgColorDic;
    private Dictionary<Text, Color> finalTxtColorDic;
    private Image[] images;
    private Text[] texts;
    private float fadeInSpeed = 8.0f;

    /// <summary>
    /// Only components on active objects are collected, since GetComponentsInChildren skips
    /// inactive ones by default. BroadcastMessage also reaches descendants, so an object below
    /// several Images or Texts receives StartOpenUI once for each of them.
    /// </summary>
    public FadeInWindow(GameObject window, float speed = 8.0f)
    {
        fadeInWindow = window;
        fadeInSpeed = speed;

        images = fadeInWindow.GetComponentsInChildren<Image>();
        texts = fadeInWindow.GetComponentsInChildren<Text>();

        finalImgColorDic = new Dictionary<Image, Color>();
        finalTxtColorDic = new Dictionary<Text, Color>();

        foreach (Image img in images)
        {
            finalImgColorDic.Add(img, img.color);
            img.gameObject.BroadcastMessage("StartOpenUI", SendMessageOptions.DontRequireReceiver);
        }

        foreach (Text txt in texts)
        {
            finalTxtColorDic.Add(txt, txt.color);
            txt.gameObject.BroadcastMessage("StartOpenUI", SendMessageOptions.DontRequireReceiver);
        }
    }
	/// <summary>
	/// Activates the window and zeroes every alpha before the first frame, then lerps toward the
	/// saved colors using unscaled time, so the fade runs even when Time.timeScale is 0.
	/// </summary>
	public IEnumerator UIPlayFadeIn()
	{
		fadeInWindow.SetActive(true);

		foreach (Image img in images)
		{
			Color color = finalImgColorDic[img];
			color.a = 0f;
			img.color = color;
		}

		foreach (Text txt in texts)
		{
			Color color = finalTxtColorDic[txt];
			color.a = 0f;
			txt.color = color;
		}

		bool isAllColorChanged = false;
		// Finishes when every image is within one frame's delta time of its target alpha; texts
		// follow the same curve but do not decide completion. Example: speed 8 at 0.016 s per
		// frame gives t = 0.128, so the gap from alpha 1 shrinks by a factor of 0.872 each frame
		// and drops to 0.016 or less after 31 frames, about half a second. A window with no images
		// finishes after one frame.
		while (!isAllColorChanged)
		{
			bool complete = true;

            foreach (Image img in images)
            {
                img.color = Color.Lerp(img.color, finalImgColorDic[img], Time.unscaledDeltaTime * fadeInSpeed);
                float dif = finalImgColorDic[img].a - img.color.a;
                if (dif > Time.unscaledDeltaTime)
                {
                    complete = false;
                }
            }
            foreach (Text txt in texts)
            {
                txt.color = Color.Lerp(txt.color, finalTxtColorDic[txt], Time.unscaledDeltaTime * fadeInSpeed);
            }
            isAllColorChanged = complete;
            yield return null;
        }

        // Snaps to the exact colors, because the lerp only gets close to them.
        ApplyFinalColor();
        fadeInWindow = null;
    }

    public void ApplyFinalColor()
    {
        foreach (Image img in images)
        {
            img.color = finalImgColorDic[img];
            img.gameObject.BroadcastMessage("FinishOpenUI", SendMessageOptions.DontRequireReceiver);
        }
        foreach (Text txt in texts)
        {
            txt.color = finalTxtColorDic[txt];
            txt.gameObject.BroadcastMessage("FinishOpenUI", SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>
/// Fades a window's images and texts to zero alpha, then restores their colors and deactivates the
/// window, so the next show starts from the original colors.
/// </summary>
public class FadeOutWindow
{
    private GameObject fadeOutWindow;
    private float fadeOutSpeed = 16f;

    public FadeOutWindow(GameObject window, float speed = 16.0f)
    {
        fadeOutWindow = window;
        fadeOutSpeed = speed;
    }
    /// <summary>
    /// Colors are read when the coroutine starts, so the fade begins from whatever alpha the
    /// elements have at that moment.
    /// </summary>
    public IEnumerator UIPlayFadeOut()
    {
        Image[] images = fadeOutWindow.GetComponentsInChildren<Image>();
        Text[] texts = fadeOutWindow.GetComponentsInChildren<Text>();

        var oriImgColorDic = new Dictionary<Image, Color>();
        var oriTxtColorDic = new Dictionary<Text, Color>();

        foreach (Image img in images)
        {
            oriImgColorDic.Add(img, img.color);
        }
        foreach (Text txt in texts)
        {
            oriTxtColorDic.Add(txt, txt.color);
        }

        // Copies of the originals, with alpha then set to 0, serve as targets, and the originals
        // are kept for the restore.
        var finalImgColorDic = new Dictionary<Image, Color>(oriImgColorDic);
        var finalTxtColorDic = new Dictionary<Text, Color>(oriTxtColorDic);

        foreach (Image img in images)
        {
            Color color = finalImgColorDic[img];
            color.a = 0;
            finalImgColorDic[img] = color;

            img.gameObject.BroadcastMessage("StartCloseUI", SendMessageOptions.DontRequireReceiver);
        }

        foreach (Text txt in texts)
        {
            Color color = finalTxtColorDic[txt];
            color.a = 0;
            finalTxtColorDic[txt] = color;

            txt.gameObject.BroadcastMessage("StartCloseUI", SendMessageOptions.DontRequireReceiver);
        }

        bool isAllColorChanged = false;
        // Uses the same stopping rule as the fade in, measured from above. At speed 36, as used
        // for pop messages, and 0.016 s per frame, t is 0.576, so each frame keeps 0.424 of the
        // alpha, and alpha 1 falls below 0.016 after 5 frames.
        while (!isAllColorChanged)
        {
            bool complete = true;

            foreach (Image img in images)
            {
                img.color = Color.Lerp(img.color, finalImgColorDic[img], Time.unscaledDeltaTime * fadeOutSpeed);
                float dif = img.color.a - finalImgColorDic[img].a;
                if (dif > Time.unscaledDeltaTime)
                {
                    complete = false;
                }
            }

            foreach (Text txt in texts)
            {
                txt.color = Color.Lerp(txt.color, finalTxtColorDic[txt], Time.unscaledDeltaTime * fadeOutSpeed);
            }

            isAllColorChanged = complete;
            yield return null;
        }

        // The original colors are put back and the window is deactivated in the same step, so the
        // restored colors are never rendered.
        foreach (Image img in images)
        {
            img.color = oriImgColorDic[img];
            img.gameObject.BroadcastMessage("FinishCloseUI", SendMessageOptions.DontRequireReceiver);
        }

        foreach (Text txt in texts)
        {
            txt.color = oriTxtColorDic[txt];
            txt.gameObject.BroadcastMessage("FinishCloseUI", SendMessageOptions.DontRequireReceiver);
        }

        fadeOutWindow.SetActive(false);
        fadeOutWindow = null;
    }
}

/*
 * Overclock row: each click spends a fixed candy cost. When the candy is taken, the click resets
 * the overclock timer and makes sure one timed event loop is running. The loop runs as a UniRx
 * micro coroutine and counts the remaining time down using unscaled time. At their own intervals
 * it summons a beast at a random spot inside the fence and runs an auto-union, and it stops when
 * the timer runs out. Because the click handler and the loop share overClockRunning, a second
 * purchase only refreshes the timer of the loop already running.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections;
using System;

public class UILevelCreateItemOverClock : UILevelCreateItem
{
	
	private eLobbyStatus OverClock;

	private bool overClockRunning;

	private int overClockCost => GameHost.GameDB.OverClockCost;

	public override void ReloadInfo()
	{
		this.SetButtonStateCandy(overClockCost);
	}

	public override void SetItemType(eLobbyStatus type){
		OverClock = eLobbyStatus.OverClock;
		Icon.sprite = App.Instance.UIElements.CreateIconDic[OverClock];
	}

	public override void InitializeStrings()
	{
		Cost.text = string.Format("{0:#,###}", overClockCost);
	}

	public override void InitializeButton()
	{
		this.LevelUp.OnClickAsObservable().First().Repeat().Subscribe(_ => {

			// Runs only if candy was taken; the remaining time is reset and an event loop
			// is started only when none is running.
			if (UserProperty.Candy.TakeOut(overClockCost)){
				UserProperty.OverClockExecuteCount.Value++;
				UserProperty.OverClockRemainTime =
					GameHost.GameDB.WorkTimeOverClock.TotalSeconds;

				// 发令下来后作业开始,刷新作业时间显示
				GameHost.Bind.Lobby.BeastCreator.SetOverClockCreateTime();

				// 发令, 然后开始过载模式流程
				if (!overClockRunning){
					overClockRunning = true;
					Observable.FromMicroCoroutine(OverClockEvent).Subscribe();
				}
			}
	  	
		});
	}

	// 流程本体
	private IEnumerator OverClockEvent(){
		App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50300076));
		// 如果在Status面板上, 那么新生成的弹弓兽就会列入其中
		GameHost.Bind.Lobby.MainMenu.TabElements[0].Button.onClick.Invoke();

		float elapseCreate = 0.0f;
		float elapseUnion = 0.0f;

		FXDestroySelf fx = App.Instance.FXElements.OverClockFX;

	  	// 在进行处理工作之前, 可以获得一帧也就不受扫描条件的影响了
	  	yield return null;

	  	int fxBuffer = 0;

	  	// 有剩余时间的方式一下的处理
	  	while(UserProperty.OverClockRemainTime > 0.0){
	  	  yield return null;

	  		// Unscaled time keeps the countdown independent of Time.timeScale. Frames spent in the
	  		// pause loop below are not subtracted, since only the current frame's delta is taken
	  		// after each yield.
	  		UserProperty.OverClockRemainTime -= Time.unscaledDeltaTime;

	  		elapseCreate += Time.unscaledDeltaTime;
	  		elapseUnion += Time.unscaledDeltaTime;

	  		if(elapseCreate >= GameHost.GameDB.OverClockAutoCreateTime){
	  			// Resetting to 0 drops any overshoot. For example, with a 0.5 s interval, a frame
	  			// reaching 0.52 s starts the next interval at 0.
	  			elapseCreate = 0.0f;

	  			// 发令下来背着你就开始生产弹弓兽了
		      Vector2 randomPos = GameHost.Bind.Lobby.GetRandomPosInsideFence(3f);

					GameHost.Bind.Lobby.BeastCreator.SummonBeast(
		      	randomPos, false);
	  		}
	  		if(elapseUnion >= GameHost.GameDB.OverClockAutoUnionTime){
	  			elapseUnion = 0.0f;

					GameHost.Bind.Lobby.AutoUnion.ExecuteAutoUnion(false,
						true);

					// 每合成四次播放一次特效
					fxBuffer++	;
					// The effect plays on every fourth union, after which the counter restarts.
					if(fxBuffer == 4){
						GameObject tempObj = UnityEngine.Object.Instantiate<GameObject>(
							fx.gameObject);
						tempObj.transform.position = 
							GameHost.Bind.Lobby.Floor.transform.position;
						tempObj.GetComponent<FXDestroySelf>().Play();
						fxBuffer = 0;
						
					}
	  		}

				// 暂停状态下不继续动作
				while(App.Instance.IsPaused){
	  	  	yield return null;
				}
	  	}


		// The flag is cleared before the final refresh, so a later click starts a new loop.
		overClockRunning = false;

		// 最后刷新下数值, 让他处理到底, 不再进入特殊动作
		GameHost.Bind.Lobby.BeastCreator.ReloadCreateTimeInfo();
		App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50300077));

		System.GC.Collect();
	}
}

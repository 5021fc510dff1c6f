/*
 * Animates one popup text with a drop shadow: a quick scale pop, then a hold or an upward or
 * downward drift for LifeTime seconds. TextShowEvent chains the two micro-coroutines, emits once
 * and completes when the movement ends. Disposing it cancels whichever stage is running. All
 * stages use unscaled time, and all but the hold wait out frames while App.Instance.IsPaused.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class UIPopupMsgElement : MonoBehaviour {

	const	float	speedRate = 1.0f;
	
	string	text;
	public string	Text
	{
		get
		{
			return text;
		}
		
		set
		{
			PopText.text	= value;
			ShadowText.text	= value;			

			text			= value;
			
			// Reapplies the stored shadow flag after each text change.
			ActiveShadow	= activeShadow;
		}
	}
	
	public int Layer
	{
		get
		{
			// Reads the root object's layer, while the setter changes only the two text children.
			return gameObject.layer;
		}
		
		set
		{
			PopText.gameObject.layer	= value;
			ShadowText.gameObject.layer	= value;			
		}
	}
	
	public float FontSize
	{
		get
		{
			return PopText.characterSize;
		}
		
		set
		{
			PopText.characterSize	= value;
			ShadowText.characterSize	= value;
		}
	}
	
	public Color FontColor
	{
		get
		{
			return PopText.color;
		}
		
		// Only the main text changes colour; the shadow keeps its own.
		set
		{
			PopText.color	= value;		
		}
	}
                     	
	public TextMesh PopText;
	public TextMesh	ShadowText;
	
	bool				activeShadow = true;
	public bool	ActiveShadow
	{
		get
		{
			return activeShadow;
		}
		
		set
		{
			activeShadow	= value;
			
			if (activeShadow)
			{
				ShadowText.gameObject.SetActive(true);
			}
			else
			{
				ShadowText.gameObject.SetActive(false);
			}
		}
	}
	
	public float	MoveSpeed	= 1;
	public float	LifeTime	= 1;
	
	
	public void SetDisable()
	{
		gameObject.SetActive(false);
	}
	
	public IObservable<Unit> TextShowEvent(ePopMsgMoveType moveType)
	{
		IObservable<Unit> result = Observable.Create<Unit>
		(
			observer =>
			{
				IDisposable		moveCancel	= null;			
				
				// FromMicroCoroutine emits once when SizePop finishes, so the movement stage
				// starts only after the pop.
				IDisposable		popCancel	= Observable.FromMicroCoroutine(SizePop).Subscribe
				(
					_ =>
					{
						System.Func<IEnumerator> method = null;

						if (moveType == ePopMsgMoveType.Stop)
						{							
							method = MoveEventStop;
						}
						else if (moveType == ePopMsgMoveType.Up)
						{							
							method = MoveEventUp;
						}
						else
						{							
							method = MoveEventDown;
						}
						
						moveCancel		= Observable.FromMicroCoroutine(method).Subscribe
						(
							__ =>
							{								
								observer.OnNext(Unit.Default);
								observer.OnCompleted();
							}
						);
					}
				);				

				// moveCancel stays null until the pop ends, so it is checked before disposing.
				return Disposable.Create(() => { popCancel.Dispose(); if (moveCancel != null) moveCancel.Dispose(); });
			}
		);

		return result;
	}

	const	float	fontSizePopTime			= 0.065f;
	const	float	fontSizePopRestoreTime	= 0.09f;
	const	float	fontSizeDelay					= 0.2f;

	IEnumerator SizePop()
	{
		float	elapsedTime	= 0.0f;
		
		float	sizeAdd		= 0.0f;
		Vector3	originalFontSize	= transform.localScale;

		while (elapsedTime < fontSizePopTime)
		{
			while(App.Instance.IsPaused)
			{				
				yield return null;
			}

			// Grows the scale by 10 units per second for 0.065 s, adding about 0.65 on each axis
			// before shrinking back.
			sizeAdd			+= 10.0f * Time.unscaledDeltaTime;
			transform.localScale	= originalFontSize + Vector3.one * sizeAdd;
			elapsedTime		+= Time.unscaledDeltaTime;
			
			yield return null;
		}
		
		elapsedTime	= 0.0f;
		
		while (elapsedTime < fontSizePopRestoreTime)
		{
			while(App.Instance.IsPaused)
			{				
				yield return null;
			}

			// Each frame lerps from the current scale with a growing fraction, easing back. The
			// scale is then snapped to the original.
			transform.localScale	= 
				Vector3.Lerp(transform.localScale, originalFontSize, elapsedTime / fontSizePopRestoreTime);

			elapsedTime		+= Time.unscaledDeltaTime;
			yield return null;
		}
		
		transform.localScale	= originalFontSize;
		
		elapsedTime	= 0.0f;
		
		// Holds for 0.2 s after the pop before the movement stage starts.
		while (elapsedTime < fontSizeDelay)
		{
			while(App.Instance.IsPaused)
			{				
				yield return null;
			}

			elapsedTime		+= Time.unscaledDeltaTime;
			yield return null;
		}		
		
		yield break;
	}
	
	/// <summary>
	/// Unlike the moving stages, this one keeps counting while the app is paused.
	/// </summary>
	IEnumerator MoveEventStop()
	{
		float	elapsedTime	= 0.0f;
		
		while (elapsedTime < LifeTime)
		{
			elapsedTime		+= Time.unscaledDeltaTime;
			yield return null;
		}
		
		yield break;
	}
	
	IEnumerator MoveEventUp()
	{
		float	elapsedTime	= 0.0f;
		
		while (elapsedTime < LifeTime)
		{
			while(App.Instance.IsPaused)
			{				
				yield return null;
			}

			elapsedTime		+= Time.unscaledDeltaTime;
			
			// With MoveSpeed 1 and LifeTime 1, the text drifts about one local unit.
			transform.localPosition	+= Vector3.up * MoveSpeed * Time.unscaledDeltaTime * speedRate;
			
			yield return null;
		}
		
		yield break;
	}
	
	IEnumerator MoveEventDown()
	{
		float	elapsedTime	= 0.0f;
		
		while (elapsedTime < LifeTime)
		{
			while(App.Instance.IsPaused)
			{				
				yield return null;
			}

			elapsedTime		+= Time.unscaledDeltaTime;
			
			transform.localPosition	+= Vector3.down * MoveSpeed * Time.unscaledDeltaTime * speedRate;
			
			yield return null;
		}
		
		yield break;
	}
}

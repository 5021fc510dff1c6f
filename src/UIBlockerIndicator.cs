/*
 * Spins the indicator in steps while enabled: each time more than 0.05 unscaled seconds have
 * passed, it turns 30 degrees clockwise, making a full turn in 12 steps. Enabling resets the
 * rotation, and disabling disposes the per-frame subscription.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class UIBlockerIndicator : MonoBehaviour
{
	public RectTransform Indicator;

	private IDisposable canceler;

	void OnEnable()
	{
		Indicator.localRotation = Quaternion.Euler(Vector3.zero);

		float elapsed = 0f;
		this.canceler = this.UpdateAsObservable()
			.Subscribe(_ =>
			{
				elapsed += Time.unscaledDeltaTime;
				if (elapsed > 0.05f)
				{
					Quaternion rotation = Indicator.localRotation;
					Vector3 euler = rotation.eulerAngles;
					euler.z -= 30f;
					Indicator.localRotation = Quaternion.Euler(euler);
					elapsed = 0f;
				}
			});
	}

	void OnDisable()
	{
		canceler.Dispose();
	}
}

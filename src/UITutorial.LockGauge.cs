/*
 * Drives the lock-hold gauge. A press within 1.9 units of the gauge starts a hold, and both
 * sliders rise with real time while the pointer stays within BeastSpirit.LockDragThreshold of the
 * press point. Dragging too far or releasing plays the fail animations and ends the hold. Whether
 * the lock succeeds is decided elsewhere; UIScenarioLearnLock watches IsLock and hides this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialLockGauge : MonoBehaviour
{
	public Animator SelfAnim;

	public Animator Fail;
	public Slider GaugeBar;
	public Slider Circle;

	float elapsedTime;

	bool touched;
	Vector3 lockCheckPos;

	void OnEnable()
	{
		this.GaugeBar.gameObject.SetActive(true);
		this.GaugeBar.value = 0f;

		Circle.gameObject.SetActive(true);
		Circle.value = 0f;

		Fail.gameObject.SetActive(true);
		Fail.Play("OnEnable");
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			elapsedTime = 0f;

			lockCheckPos = App.Instance.LobbyCamera.ScreenToWorldPoint(Input.mousePosition);
			lockCheckPos.z = transform.position.z;
			float distance = (lockCheckPos - transform.position).magnitude;
			if(distance < 1.9f)
			{
				this.SelfAnim.Play("DragGauge_Touch");
				touched = true;
			}

		}

		if(Input.GetMouseButton(0))
		{
			if(touched == false)
			{
				return;
			}

			Vector3 mousePos = App.Instance.LobbyCamera.ScreenToWorldPoint(Input.mousePosition);
			mousePos.z = lockCheckPos.z;
			float distance = (mousePos - lockCheckPos).magnitude;

			if(distance < BeastSpirit.LockDragThreshold)
			{
				elapsedTime += Time.unscaledDeltaTime;
				// Slider values are elapsed seconds, which the sliders clamp to their own ranges.
				this.GaugeBar.value = elapsedTime;
				Circle.value = elapsedTime;
			}
			else
			{
				LockFail();
			}
		}

		if(touched && Input.GetMouseButtonUp(0))
		{
			LockFail();
		}
	}

	void LockFail()
	{
		Fail.Play("FadeOut");
		this.SelfAnim.Play("DragGauge_FadeOut");

		touched = false;
	}
}

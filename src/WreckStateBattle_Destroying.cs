/*
 * Plays out a wreck's destruction. On entry it starts the death animation, sound and explosion,
 * sets how far the pivot sinks, and asks GameHost to burst nearby troops. Each frame the pivot
 * sinks faster until it reaches that depth. Then rewards are rolled, the debris is shown and the
 * wreck moves to Battle_Death.
 */
using UnityEngine;

public class WreckStateBattle_Destroying : FSMState
{
	private Wreck wreck;
	private float crumbleTargetY;
	private float crumbleSpeed = 0.05f;
	private float crumbleAccel = 0.1f;

	public WreckStateBattle_Destroying(Pawn _owner)
	{
		owner = _owner;
		wreck = _owner as Wreck;
	}

	public override void Enter()
	{
		wreck.SetAnimatorByDeath();
		playDestroySFX();
		playDestroyExplosionFX();
		setCrumbleValues();
		attemptDestoryAroundTroops();
	}

	public override void Doing()
	{
		// Speed grows by accel, and accel itself grows by 5 per second. Example: a boss starts at
		// speed 2, so a 0.1 s frame gives speed 2.01, a drop of 0.201 and accel 0.6.
		if (wreck.PivotTrans.position.y > crumbleTargetY)
		{
			Vector3 curPos = wreck.PivotTrans.position;
			crumbleSpeed += Time.deltaTime * crumbleAccel;
			curPos.y -= Time.deltaTime * crumbleSpeed;
			wreck.PivotTrans.position = curPos;
			crumbleAccel += Time.deltaTime * 5f;
		}
		else
		{
			WreckBreakDropRewards();
			wreck.DebrisObj.SetActive(true);
			wreck.Animator.SetBool("DeathEnd", true);
			wreck.SetCurrentState(ePawnState.Battle_Death);
		}
	}

	public override void Exit() { }

	private void WreckBreakDropRewards()
	{
		WreckStatus wreckStat = wreck.Stat;

		// Each reward kind is rolled on its own, so none, some or all may drop.
		if (Random.value < wreckStat.DropChanceGold)
		{
			requestDropGold(wreckStat);
		}

		if (Random.value < wreckStat.DropChanceMeat)
		{
			requestDropMeat(wreckStat);
		}

		if (Random.value < wreckStat.DropChanceCandy)
		{
			requestDropCandy(wreckStat);
		}
	}

	private void playDestroySFX()
	{
		string destroySFXName = string.Empty;

		if (wreck.AreYouBoss)
		{
			destroySFXName = "Boss_exp";
		}
		else
		{
			destroySFXName = "Battle_Wreck_Destory" + UnityEngine.Random.Range(1, 4);
		}

		App.Instance.Sound.Fx.Play(eSFX_Priority.Normal, destroySFXName);
	}

	private void playDestroyExplosionFX()
	{
		Vector3 pos = wreck.transform.position;

		if (wreck.AreYouBoss)
		{
			GameHost.PlayFX(App.Instance.FXElements.BossDeathExpFX.gameObject, pos);
		}
		else
		{
			GameHost.WreckDeathLargeFXPool.PopObj(pos);
		}
	}

	private void setCrumbleValues()
	{
		if (wreck.AreYouBoss)
		{
			// Bosses sink 14 units from a faster start; other wrecks sink 7.
			crumbleTargetY = wreck.PivotTrans.position.y - 14;
			crumbleSpeed = 2f;
		}
		else
		{
			crumbleTargetY = wreck.PivotTrans.position.y - 7f;
			crumbleSpeed = 0.05f;
		}

		// Doing raises these values, so they are reset on each entry.
		crumbleAccel = 0.1f;
	}

	private void attemptDestoryAroundTroops()
	{
		float debrisAreaRange = 0f;

		if (wreck.IsBollard)
		{
			debrisAreaRange = 20f;
		}
		else
		{
			debrisAreaRange = 30f;
		}

		// The range is centred on the wreck's x, 20 for bollards and 30 otherwise.
		RangeXInfo burstRange = RangeCreator.GetRangeX(eRangePivot.Center, wreck.transform.position.x, debrisAreaRange);
		GameHost.BurstTroopInRangeByDelayTime(burstRange);
	}

	private void requestDropGold(WreckStatus stat)
	{
		// Gold is split over 6 to 10 pickups, each worth at least 1. Example: DropGold 25 with 10
		// pickups gives 2 each, 20 in all; DropGold 3 gives 1 each.
		int duplication = Random.Range(6, 11);
		long goldAmount = stat.DropGold / duplication;
		goldAmount = (0 != goldAmount) ? goldAmount : 1;

		for (int i = 0; i < duplication; i++)
		{
			Vector3 goldPos = owner.transform.position;
			goldPos.y += 2f + Random.value * 4f;
			GameHost.RequestGoldDrop(goldPos, goldAmount, 0);
		}
	}

	private void requestDropMeat(WreckStatus stat)
	{
		// Range(-6, 6) yields -6 to 5, and every value up to 0 becomes 1. So a single drop is the
		// likeliest result (7 of 12) and five is the most, each worth 1 to 3.
		int spawnMeatAmount = Random.Range(-6, 6);
		spawnMeatAmount = (0 >= spawnMeatAmount) ? 1 : spawnMeatAmount;

		for (int i = 0; i < spawnMeatAmount; i++)
		{
			int lanternAmount = Random.Range(1, 4);
			Vector3 meatPos = owner.transform.position;
			meatPos.y += 2f + Random.value * 4f;
			GameHost.RequestMeatDrop(meatPos, lanternAmount);
		}
	}

	private void requestDropCandy(WreckStatus stat)
	{
		// One to five candies, each of type 1 or 2.
		int duplication = Random.Range(1, 6);

		for (int i = 0; i < duplication; i++)
		{
			int candyType = Random.Range(1, 3);
			Vector3 dropPos = owner.transform.position;
			dropPos.y += 2f + Random.value * 4f;
			GameHost.RequestCandyDrop(dropPos, candyType);
		}
	}
}

/*
 * A lane prop that can be destroyed. Initialize caches the lane handler and a hidden debris child,
 * and must run first. InitializeTransform places the prop on its spawn unit's lane. Burst hides
 * the intact pivot and shows a random debris sprite, with a sound.
 */
using UnityEngine;

public class Prob : MonoBehaviour
{
	public GameObject PivotObj, DebrisObj;

	private SpriteRenderer debrisRenderer;
	private Sprite[] debrisSprites;
	private BattleLaneHandler laneHandler;

	public bool IsDestroyed { get; private set; }

	public void Initialize()
	{
		laneHandler = GameHost.BattleLaneHandler;
		var debrisMarker = gameObject.GetComponentInChildren<DebrisMarker>();
		DebrisObj = debrisMarker.gameObject;
		debrisRenderer = DebrisObj.GetComponent<SpriteRenderer>();
		debrisSprites = App.Instance.FXElements.ProbDebris;
		DebrisObj.SetActive(false);

		IsDestroyed = false;
	}

	public void InitializeTransform(SpawnUnit spawnUnit, SpawnArea spawnArea)
	{
		float yPos = laneHandler[spawnUnit.OwnerLane].y;
		Vector3 probPos = transform.position;
		// The spawn unit's x is offset by the spawn area's center, and y comes from the lane row.
		probPos.x = spawnArea.Center + spawnUnit.transform.position.x;
		probPos.y = yPos;
		probPos.z = 0;
		transform.position = probPos;
		transform.localScale = Vector3.one * 10f;
	}

	public void Burst()
	{
		// Repeated bursts do nothing, so the sound and the debris play only once.
		if (IsDestroyed)
		{
			return;
		}

		IsDestroyed = true;

		// Integer Random.Range excludes the upper bound, so the suffix is 1, 2 or 3.
		string destorySFX = "Battle_prop_exp0" + Random.Range(1, 4);
		GameHost.PlaySFX(eSFX_Priority.Normal, destorySFX);

		PivotObj.SetActive(false);

		int debrisSpriteIndex = Random.Range(0, debrisSprites.Length);
		debrisRenderer.sprite = debrisSprites[debrisSpriteIndex];
		debrisRenderer.sortingOrder = -6;

		DebrisObj.SetActive(true);
	}

	public void DestroyObject()
	{
		Destroy(gameObject);
	}
}

/*
 * Meat item that adds MeatAmount to the player's meat and passes itself to OnFinish, either right
 * after its drop or after flying to the meat display. OnFinish must be assigned first.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemMeat : BounceItem
{
    public int MeatAmount { get; set; }
    public Action<ItemMeat> OnFinish;

    protected override IEnumerator AfterBounce()
    {
        var remainDist = 100f;
        var targetPos = GameHost.Bind.Meat.transform.position;
        targetPos.z = 0f;
        // Speed grows without a cap and there is no time limit, so the loop runs until the item is
        // within 0.1 of the target.
        var speed = 4f + UnityEngine.Random.value * 2f;
        while (remainDist > 0.1f)
        {
            yield return null;
            speed += Time.deltaTime;
            var newPos = transform.position;
            newPos.x = Mathf.Lerp(newPos.x, targetPos.x, Time.deltaTime * speed * 1.5f);
            newPos.y = Mathf.Lerp(newPos.y, targetPos.y, Time.deltaTime * speed);

            transform.position = newPos;
            remainDist = (transform.position - targetPos).magnitude;
        }

        UserProperty.Meat.Value += MeatAmount;
        OnFinish(this);
    }

    protected override void AfterDrop()
    {
        UserProperty.Meat.Value += MeatAmount;
        OnFinish(this);
    }
}

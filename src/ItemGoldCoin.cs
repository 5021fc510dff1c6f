/*
 * Gold coin that adds GoldAmount to the player's gold and passes itself to OnFinish, either when
 * its drop ends or when its flight to the gold display ends. OnFinish must be assigned before
 * either path completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemGoldCoin : BounceItem
{
    public long GoldAmount { get; set; }
    public Action<ItemGoldCoin> OnFinish;

    protected override IEnumerator AfterBounce()
    {
        var remainDist = 100f;
        var targetPos = GameHost.Bind.Gold.transform.position;
        targetPos.z = 0f;
        // Flight speed starts between 4.5 and 6.5 and grows by 1 per second until it passes 10. x
        // lerps 1.5 times faster than y, which curves the path.
        var speed = 4.5f + UnityEngine.Random.value * 2f;
        var timer = 0f;
        while (remainDist > 0.1f)
        {
            yield return null;
            timer += Time.deltaTime;
            // After 10 s the flight stops where it is, and the gold is still credited.
            if(timer > 10f)
            {
                break;
            }
            if(speed < 10f)
            {
                speed += Time.deltaTime;
            }
            var newPos = transform.position;
            newPos.x = Mathf.Lerp(newPos.x, targetPos.x, Time.deltaTime * speed * 1.5f);
            newPos.y = Mathf.Lerp(newPos.y, targetPos.y, Time.deltaTime * speed);

            transform.position = newPos;
            remainDist = (transform.position - targetPos).magnitude;
        }

        UserProperty.Gold.Value += GoldAmount;
        OnFinish(this);
    }

    protected override void AfterDrop()
    {
        UserProperty.Gold.Value += GoldAmount;
        OnFinish(this);   
    }
}

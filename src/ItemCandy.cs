/*
 * Adds its CandyAmount to the user's candy total once its motion ends. After a drop this happens
 * at once; after a bounce it happens once the candy has flown to the position of
 * GameHost.Bind.Candy.
 */
using System.Collections;
using UnityEngine;

public class ItemCandy : BounceItem
{
    public int CandyAmount { get; set; }
    public System.Action<ItemCandy> OnFinish;

    protected override IEnumerator AfterBounce()
    {
        float remainDist = 100f;
        var targetPos = GameHost.Bind.Candy.transform.position;
        targetPos.z = 0;

        float speed = 4f + (Random.value * 2);
        while (remainDist > 0.1f)
        {
            yield return null;

            speed += Time.deltaTime;

            Vector3 newPos = transform.position;
            // x eases 1.5 times faster than y, so the path curves; speed starts at 4 to 6 and
            // grows by 1 per second.
            newPos.x = Mathf.Lerp(newPos.x, targetPos.x, Time.deltaTime * speed * 1.5f);
            newPos.y = Mathf.Lerp(newPos.y, targetPos.y, Time.deltaTime * speed);
            transform.position = newPos;
            remainDist = (transform.position - targetPos).magnitude;
        }

        UserProperty.Candy.Value += CandyAmount;
        OnFinish(this);
    }

    protected override void AfterDrop()
    {
        UserProperty.Candy.Value += CandyAmount;
        OnFinish(this);
    }
}

/*
 * Pops coins that return themselves to the pool and start dropping; the two methods differ only in
 * the spread range.
 */
using UnityEngine;

public class GoldCoinPool : PositionObjectPool<ItemGoldCoin>
{
    public override ItemGoldCoin PopObj(Vector2 spawnPos)
    {
        ItemGoldCoin coin = base.PopObj(spawnPos);
        coin.OnFinish = PushObj;
        coin.SetSpreadMinMax(new Vector2(-2, 0.5f), new Vector2(2, 2));
        coin.StartDrop();
        return coin;
    }

    public ItemGoldCoin PopObjHitWreck(Vector2 spawnPos)
    {
        // 나무를 때렸을때 나오는 금화
        ItemGoldCoin coin = base.PopObj(spawnPos);
        coin.OnFinish = PushObj;
        // Every x spread here is negative, so these coins fly left, and each rises between 2 and
        // 4.
        coin.SetSpreadMinMax(new Vector2(-4, 2), new Vector2(-1, 4));
        coin.StartDrop();
        return coin;
    }
}

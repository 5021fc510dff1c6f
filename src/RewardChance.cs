//! @brief 레어도 별 생성 확률 동적 조정 객체
//! @details 몬스터의 레어도가 올라감에 따라 생성할 수 있는 레어도 리스트를 동적으로 변경하는데 사용된다.
public class RewardChance
{
    /// <summary>
    /// All three chances start at 0.
    /// </summary>
    public RewardChance()
    {
        GoldLootChance = 0f; 
        MeatLootChance = 0f; 
        CandyLootChance = 0f; 
    }

    public RewardChance(float goldChance, float meatChance, float candyChance)
    {
        GoldLootChance = goldChance;
        MeatLootChance = meatChance;
        CandyLootChance = candyChance;
    }

    public float GoldLootChance
    {
        get;
        private set;
    }

    public float MeatLootChance
    {
        get;
        private set;
    }

    public float CandyLootChance
    {
        get;
        private set;
    }

    /// <summary>
    /// Copies the beast's loot chances at call time; later changes to stat are not reflected.
    /// </summary>
    public static RewardChance CreateRewardChance(BeastStatus stat)
    {
        RewardChance returnInfo = new RewardChance();
        returnInfo.GoldLootChance = stat.GoldLootChance;
        returnInfo.MeatLootChance = stat.MeatLootChance;
        returnInfo.CandyLootChance = stat.CandyLootChance;

        return returnInfo;
    }
}

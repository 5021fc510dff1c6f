/// <summary>
/// 비스트의 유저가 의도하지 않은 상황에 의한 변화값(플레이 타임 동안 변화하는 정보)
/// 특정 조건에 맞춰 변경될 수 있는 팝업용 데이터. 로비로 갈시 약간 변경되거나 사라질 수 있는 데이터
/// 정지상태, 스킬 발동상태들과 같은 isXXX<bool> 타입들
/// 강화되는 정보중 플레이타임 동안에 바뀌는 데이터들(특성 / 시작값에서 스킬에 의한 강화, 특성에 의한 강화가 동시적용되는 값)
/// </summary>
public class BeastPlayStatus
{
    /// <summary>
    /// Fixed skill scale-up ratio of 0.15.
    /// </summary>
    public readonly float SKILL_SCALE_UP_RATIO = 0.15f;

    /// <summary>
    /// 배틀 시작 딜레이, 비스트마다 프리팹으로 설정된 값
    /// </summary>
    public float SpawnDelay
    {
        get;
        set;
    }

    /// <summary>
    /// 사망후 레인에서 대기상태인지
    /// 웨이브가 진행됐을때 컨슘서포팅에 의한 서클힐에 의한 발사전부터 체력이 쌓일때 아이콘띄우지 않기 위해
    /// </summary>
    public bool IsStandBy
    {
        get;
        set;
    }

    public int CurStageLaneIndex
    {
        get;
        set;
    }

    /// <summary>
    /// 어택 범위, 배틀에서 적이 진입시 판별하는 상세한 값
    /// </summary>
    public float AttackRange
    {
        get;
        set;
    }

    public eBeastNormalProjectileType NormalProjectileType
    {
        get;
        set;
    }

    // Default
    public BeastPlayStatus()
    {

    }
}

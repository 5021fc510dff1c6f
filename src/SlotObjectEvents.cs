/// <summary>
/// 비트 슬롯 장착 정보
/// </summary>
public struct SlotEntryInfo
{
    public int SlotID;
    /// <summary>
    /// The beast data being placed into the slot named by SlotID.
    /// </summary>
    public BeastData EntryBeastData;
}

/// <summary>
/// 비트 슬롯 해제 정보
/// </summary>
public struct SlotEjectInfo
{
    public int SlotID;
}

/// <summary>
/// 두 비트슬롯 스와핑 정보
/// </summary>
public struct SlotSwapInfo
{
    public int SlotID_A;
    public int SlotID_B;
}

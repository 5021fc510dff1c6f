using System.Collections.Generic;

//! @brief 돈, 데이터 저장, 로드 가능한 객체
public interface ISaveLoadByVersion 
{
    /// <summary>
    /// Save writes under enum keys, while Load reads string keys.
    /// </summary>
    void Save(Dictionary<UserProperty.eDataKey, object> wholeSaveData);
    void Load(Dictionary<string, object> wholeSaveData);
}

//! @brief 즉시 정지 기능 제공 인터페이스
public interface IStopImmediately
{
    /// <summary>
    /// Implementers must use this exact member name.
    /// </summary>
    void StopImmediatley();
}

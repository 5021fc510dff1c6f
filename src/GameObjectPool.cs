/// <summary>
/// Value type of GameHost.BeastBabyObjPool. That dictionary is declared but nothing ever adds to
/// it or reads from it, so no pool behaviour is called on this type.
/// </summary>
public class GameObjectPool
{
}

/// <summary>
/// Plain data row pairing a float reduce ratio with its gem cost.
/// </summary>
public class AutoAttackTimeDB{
	public float ReduceRatio;
	public int GemCost;

	public AutoAttackTimeDB(){
	}
}

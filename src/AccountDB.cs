/// <summary>
/// Plain data row holding an experience amount plus candy and meat rewards.
/// </summary>
public class AccountDB{
	public double EXP;
	public int CandyReward;
	public int MeatReward;

	public AccountDB(){
	}
}

/// <summary>
/// Live stat view of one beast. It reads ID and stamina from the wrapped BeastData and writes
/// stamina back to it. Every other stat is looked up by that ID in GameHost.GameDB. Move speed and
/// after-attack each carry a random factor: move speed's is drawn at construction or when
/// SetMoveSpeedCondition is called, and after-attack's is drawn again on every read.
/// </summary>
public class BeastStatus {
	/// <summary>
	/// Random move speed factor in [-0.1, 0.1]; it stays fixed until SetMoveSpeedCondition runs
	/// again.
	/// </summary>
	float assistMoveSpeedRate;
	const float assistMoveSpeedMaxRate = 0.1f;

	float assistAfterAttackRate;
	const float assistAfterAttackMaxRate = 0.35f;

	BeastData beastData;
	public BeastStatus(BeastData _beastData) {
		beastData = _beastData;
		Stamina = beastData.Stamina;
		
		SetMoveSpeedCondition ();
	}
	public int ID {
		get { return beastData.ID; }
	}
	public float Power {
		get { return GameHost.GameDB.GetBeastPower(ID); }
	}
	public float AniSpeed {
		get { return 1.0f; }
	}
	public float Stamina {
		get { return beastData.Stamina; }
		set { beastData.Stamina = value; }
	}
	public float StaminaRate {
		// Float division, so a MaxStamina of zero gives infinity or NaN rather than an exception.
		get { return Stamina / MaxStamina; }
	}
	public float MaxStamina {
		get { return GameHost.GameDB.GetBeastMaxStamina(ID); }
	}
	public float Defense {
		get { return GameHost.GameDB.GetBeastDefense (ID); }
	}
	public float AfterAttack {
		// The factor is rerolled on each read, so two reads in a row can differ by up to ±35% of
		// the base.
		get { SetAfterAttackCondition(); return GameHost.GameDB.GetBeastAfterAttack(ID) * (1f + assistAfterAttackRate); }
	}
	public float CriChance {
		get { return GameHost.GameDB.GetBeastCriChance (ID); }
	}
	public float CriRate {
		get { return GameHost.GameDB.GetBeastCriRatio(ID); }
	}
	public float GoldLootChance {
		get { return GameHost.GameDB.GetBeastGoldLootChance (ID); }
	}
	public float GoldLootRate {
		get { return GameHost.GameDB.GetBeastGoldLootRatio(ID); }
	}

	public float MoveSpeed {
		get { return GameHost.GameDB.GetBeastMoveSpeed(ID) * (1f + assistMoveSpeedRate); }
	}
	public float MeatLootChance {
		get { return GameHost.GameDB.GetBeastMeatLootChance(ID); }
	}
	public float CandyLootChance {
		get { return GameHost.GameDB.GetBeastCandyLootChance(ID); }
	}

	public eBeastRole Role {
		get {
			// Indexes the dictionary directly, so an ID missing from BeastDic throws
			// KeyNotFoundException.
			BeastStatusDB beast = GameHost.GameDB.BeastDic [ID];
			return beast.Role;
		}
	}

	int beastID {
		get { return beastData.ID; }
	}
	public void SetMoveSpeedCondition() {
		// Maps Random.value in [0,1] to [-max, max]; e.g. 0.75 gives (0.25)*2*0.1 = 0.05, so speed
		// is multiplied by 1.05.
		assistMoveSpeedRate = (UnityEngine.Random.value - 0.5f) * 2f * assistMoveSpeedMaxRate;
	}
	public void SetAfterAttackCondition() {
		assistAfterAttackRate = (UnityEngine.Random.value - 0.5f) * 2f * assistAfterAttackMaxRate;
	}
}

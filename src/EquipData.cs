/// <summary>
/// One owned equipment piece with id, level and slot place; grade is decoded from the id once, and
/// role is looked up in GameHost.GameDB.EquipItemDic on each read.
/// </summary>
public class EquipData {
	public int ID;
	public int Level;
	public int Place;

	int grade;
	public EquipData(int id, int level, int place) {
		ID = id;
		Level = level;
		Place = place;

		grade = GetGrade (id);
	}

	public eBeastRole Role {
		get { return GameHost.GameDB.EquipItemDic [ID].Role; }
	}

	public int Grade {
		get { return grade; }
	}

	public static int GetGrade(int id) {
		// Drops the 1,900,000 prefix and then takes the ten-thousands; e.g. 1,925,310 becomes
		// 25,310, giving grade 2, and GetType gives 5,310 / 100 = 53.
		return (id % 1_900_000) / 10_000;
	}

	public static int GetType(int id) {
		return (id % 1_900_000) % 10_000 / 100;
	}

	/// <summary>
	/// Higher grade wins, then higher level; a full tie returns itemA.
	/// </summary>
	public static EquipData GetBetterItem(EquipData itemA, EquipData itemB) {

		if (itemA.grade == itemB.grade) {
			if (itemA.Level == itemB.Level)
				return itemA;
			else if (itemA.Level > itemB.Level)
				return itemA;
			else // itemA.Level < itemB.Level
				return itemB;
		} else {
			if (itemA.grade > itemB.grade)
				return itemA;
			else // itemA.grade < itemB.grade
				return itemB;
		}
	}
}

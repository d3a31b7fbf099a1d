/// <summary>
/// Holds saved player values with no behaviour. money starts at 1000 and stockDaruma,
/// stockKamameshi and stockYakimanju start at -1; all other counters, progress and score start at
/// zero.
/// </summary>
public class SaveData {

	//-------------------------------
	// variables
	//-------------------------------

	public int money = 1000;
	public int stockSecretWeaponBomb;
	public int stockSecretWeaponPlane;
	public int stockSecretWeaponAtk;
	public int stockSecretWeaponDif;
	public int stockSecretWeaponHeal;
	public int stockDaruma = -1;
	public int stockKamameshi = -1;
	public int stockYakimanju = -1;
	public int clearCount;
	public int progress;
	public int customizeFlag;
	public long score;

	//-------------------------------
	// default functions
	//-------------------------------

}

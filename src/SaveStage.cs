public class SaveStage {

	//-------------------------------
	// variables
	//-------------------------------

	//id:ステージ識別ID
	//star:獲得した星数（ブロンズは1個、シルバーは2個、ゴールドならMAX3個）
	//battleFlag:他プレイヤーから対戦依頼されたかどうか（0 : 依頼されていない
	// 1 : 依頼可能（対戦可能ステージ）
	// 2 : 勝利報告済み
	// 3 : 敗北-未表示
	// 4 : 敗北-表示済み）
	public int id;
	public int star;
	public int allStar;
	/// <summary>
	/// Only the five values 0 to 4 listed above are defined for battleFlag.
	/// </summary>
	public int battleFlag;

	//-------------------------------
	// default functions
	//-------------------------------

}

/// <summary>
/// saveData.progress の段階
/// </summary>
public enum ProgressPhase : int {
	/// <summary>
	/// 初期データ作成直後。5 未満はチュートリアル前として扱われる
	/// </summary>
	StageSetSelect = 1,
}

/// <summary>
/// id starts at -1, while every other field starts at 0 until assigned.
/// </summary>
public class SaveUnit
{
    /// <summary>
    /// 手動配布用ID(ユーザー編集可能)
    /// </summary>
    public int id = -1;
	/// <summary>
    /// プロダクトID(参照したユニットのID)
    /// </summary>
    public int unitId;
	/// <summary>
    /// ユニット名ID
    /// </summary>
	public int unitNameId;
    /// <summary>
    /// 攻撃力
    /// </summary>
    public int atk;
    /// <summary>
    /// 防御力
    /// </summary>
    public int dif;
    /// <summary>
    /// スピード
    /// </summary>
    public int spd;
}

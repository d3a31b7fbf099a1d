//表示名データ
public class NameData
{
    /// <summary>
    /// Public fields with no logic, each starting at 0 or null.
    /// </summary>
    public int id;
    public string nameName;
    public int unitId;
    public int weight;
}

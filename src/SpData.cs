//特殊アイテムデータ
public class SpData
{
    /// <summary>
    /// Public fields with no logic, each starting at 0 or null.
    /// </summary>
    public int id;
    public string spName;
    public string image;
    public int getscore;
    public int category;
}

//クリア条件データ
public class ClearData
{
    /// <summary>
    /// Nothing here enforces that min is at most max.
    /// </summary>
    public int id;
    public int min;
    public int max;
}

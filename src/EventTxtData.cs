//イベントオペレーションテキストデータ
public class EventTxtData
{
    /// <summary>
    /// Plain public fields; strings stay null until assigned.
    /// </summary>
    public int id;
    public string txtName;
    public int txtNum;
    public int page;
    public string message;
    public string cg;
    public int category;
    public int fontNum;
}

//オペレーションテキストデータ
public class OperatorData
{
    /// <summary>
    /// Plain public fields; strings stay null until assigned.
    /// </summary>
    public int id;
    public string txtName;
    public string message;
    public string image;
    public int stageId;
    public int priority;
}

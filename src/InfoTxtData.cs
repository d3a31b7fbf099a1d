//オペレーションテキストデータ
public class InfoTxtData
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
}

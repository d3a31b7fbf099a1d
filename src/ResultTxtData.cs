//結果テキストデータ
public class ResultTxtData
{
    /// <summary>
    /// Plain public fields; strings stay null until assigned.
    /// </summary>
    public int id;
    public int result;
    public string txtName;
    public string txt;
    public string img;
}

//フェーズデータ
public class PhaseData
{
    /// <summary>
    /// Public fields with no logic, each starting at 0 or null.
    /// </summary>
    public int id;
    public int stage;
    public int no;
    public int category;
    public string land_img;
}

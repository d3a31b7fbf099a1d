//背景オブジェクトデータ
public class BGObjeData
{
    /// <summary>
    /// Plain fields with no logic, and no check ties any value to another.
    /// </summary>
    public int id;
    public int imgId;
    public int stageId;
    public int phase;
    public float posX;
    public float posY;
    public float width;
    public float height;
    public float posZ;
}

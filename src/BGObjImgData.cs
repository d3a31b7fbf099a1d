//背景オブジェクト画像データ
public class BGObjImgData
{
    /// <summary>
    /// Public fields only, so each starts at 0 or null until assigned.
    /// </summary>
    public int id;
    public string imgName;
}

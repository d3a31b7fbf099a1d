//敵データ
public class EnemyUnitData
{
    /// <summary>
    /// Public fields with no logic, each starting at 0 or null until assigned.
    /// </summary>
    public int id;
    public string image;
    public float hp;
    public float rate;
    public float attack;
    public float deffence;
    public float speed;
    public int getscore;
    public int itema;
    public int itemb;
}

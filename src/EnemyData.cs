//敵データ
public class EnemyData
{
    /// <summary>
    /// posX is an int, while posY and stopY are floats.
    /// </summary>
    public int id;
    public int stage_id;
    public int enemyType;
    public int phase;
    public int posX;
    public float posY;

    public int move;
    public float stopY;
    public int clearflag;
}

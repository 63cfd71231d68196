/// <summary>
/// 飞机配置数据（data/plane.txt 的一行）
/// </summary>
public class PlaneData
{
    public int planeId;         //飞机ID
    public string name;         //名字
    public int life;            //生命
    public int speed;           //移动速度
    public int turn;            //回转速度
    public int bulletAttack;    //子弹伤害
    public int missileAttack;   //导弹伤害
    public int missileSpeed;    //导弹速度
    public int gold1;           //升级基础金币
    public int gold2;           //每级追加金币
    public string pic;          //图片路径
}

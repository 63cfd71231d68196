/// <summary>
/// 飞机属性，顺序与角色界面六个按钮的顺序一致
/// </summary>
public enum EAttribute
{
    ELife,              //生命
    ESpeed,             //移动速度
    ETurn,              //回转速度
    EBulletAttack,      //子弹伤害
    EMissileAttack,     //导弹伤害
    EMissileSpeed       //导弹速度
}

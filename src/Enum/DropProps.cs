/// <summary>
/// 掉落物类型
/// </summary>
public enum DropProps
{
    EXP,                //经验
    Missle,             //导弹
    ScatteringMissile,  //分散追踪弹
    RayBall,            //击光球
    EXPPackage,         //经验包
    HPPackage,          //生命包
    Shield,             //护盾
    Magnet              //磁铁
}

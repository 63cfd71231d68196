namespace Constant
{
    /// <summary>
    /// 游戏界面状态
    /// </summary>
    public enum EGameType
    {
        EGame,          //游戏中
        ESuspended,     //暂停
        ESettlement     //结算
    }

    /// <summary>
    /// 攻击类型
    /// </summary>
    public enum AttackType
    {
        EBullet,            //无限子弹
        EMissile,           //导弹
        ERay,               //击光球
        ScatteringMissile   //分散追踪弹
    }
}

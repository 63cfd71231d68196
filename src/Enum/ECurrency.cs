/// <summary>
/// 游戏货币类型
/// </summary>
public enum ECurrency
{
    EGold,      //金币
    EDiamond    //钻石
}

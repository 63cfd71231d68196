/// <summary>
/// 提示动画类型，名字即 Resources/primpt/ 下的图片名
/// </summary>
public enum PrimptType
{
    UpgradeSuccessful,  //升级成功
    UpgradeFailure      //升级失败
}

/// <summary>
/// 界面类型，名字即 Resources/UI/ 下的预制体名
/// </summary>
public enum EUIType
{
    UIStart,
    UIGame,
    UIRole,
    UIMall
}

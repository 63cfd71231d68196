/// <summary>
/// 角色界面指针所在区域
/// </summary>
public enum ERole
{
    ESelect,        //选择飞机
    EAttribute      //升级属性
}

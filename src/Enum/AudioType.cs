/// <summary>
/// 声音通道，值即 AudioControl.listSource 的下标
/// </summary>
public enum AudioType
{
    EBack,          //背景音乐
    EbtnSound,      //按钮
    EUpSound,       //升级、拾取
    EDeathSound,    //击杀、死亡
    EAlarm          //警报
}

/*
 * Base class for screens: OpenUI activates the object and records it in Main.curOpenUI, the screen
 * that key input is sent to. The other hooks do nothing unless a screen overrides them.
 */
using UnityEngine;

/// <summary>
/// 界面基类：打开/关闭，指针移动（1左 2右 3上 4下，0复位），确定，返回，刷新货币
/// </summary>
public class MainUI : MonoBehaviour
{
    public virtual void OpenUI(EUIType type)
    {
        gameObject.SetActive(true);
        Main.curOpenUI = this;
    }

    //子类自行隐藏（CUIRole、CUIGame 的 OpenUI 也会调用它）
    public virtual void DownUI(EUIType type) { }
    public virtual void OpenPerform() { }
    public virtual void MovePointer(int type) { }
    public virtual void Determine() { }
    public virtual void Return() { }
    public virtual void RefreshCurrency() { }

    /// <summary>
    /// 循环移动：0回到min，1/3上一个，2/4下一个，越界绕到另一端
    /// </summary>
    public int PosCalculate(int max, int type, int min, int cur)
    {
        // Example with min 0 and max 3: cur 0 with type 1 gives 3, and cur 3 with type 4 gives 0.
        // A type that is not listed, such as -1, keeps cur.
        switch (type)
        {
            case 0:
                return min;
            case 1:
            case 3:
                return cur <= min ? max : cur - 1;
            case 2:
            case 4:
                return cur >= max ? min : cur + 1;
        }
        return cur;
    }

    /// <summary>
    /// 同上，但停在两端不绕回
    /// </summary>
    public int PosCalculate1(int max, int type, int min, int cur)
    {
        switch (type)
        {
            case 0:
                return min;
            case 1:
            case 3:
                // With min 0 and max 3: cur 0 with type 1 stays 0, and cur 3 with type 2 stays 3.
                return cur <= min ? min : cur - 1;
            case 2:
            case 4:
                return cur >= max ? max : cur + 1;
        }
        return cur;
    }
}

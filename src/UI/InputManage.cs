/*
 * Polls keys each frame and forwards them to whichever screen Main.curOpenUI holds: the arrows
 * become MovePointer codes 1 to 4, Return calls Determine and Escape calls Return.
 */
using UnityEngine;

/// <summary>
/// 键盘/TV遥控：方向键移动指针，回车确定，Esc返回
/// </summary>
public class InputManage : MonoBehaviour
{
    void Start()
    {
        Main.SetData(this);
    }

    void Update()
    {
        MainUI ui = Main.curOpenUI;
        if (ui == null)
        {
            return;
        }
        // The else-if chain handles at most one key per frame; when several are pressed together,
        // the one earliest in the chain wins.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            ui.MovePointer(1);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            ui.MovePointer(2);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            ui.MovePointer(3);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            ui.MovePointer(4);
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            ui.Determine();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            ui.Return();
        }
    }
}

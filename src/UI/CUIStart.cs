/*
 * Start screen with four main buttons and a quit dialog that holds confirm and cancel. Two button
 * lists and two indices track the pointer, and m_quit.activeSelf decides which pair MovePointer,
 * Determine and Return act on. Cancelling the dialog reopens the screen named in Main.UItype when
 * that is not UIStart, and hides this one. Gold, diamonds and the current plane's sprite are
 * refreshed in Awake and again in OpenPerform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开始界面：开始、角色、商城、退出对话框
/// </summary>
public class CUIStart : MainUI
{
    Text m_gold;
    Text m_diamond;
    Image m_plane;
    GameObject m_quit;
    //开始、角色、商城、退出
    List<Button> m_listBtn = new List<Button>();
    //退出对话框：确定、取消
    List<Button> m_listQuitBtn = new List<Button>();
    int m_num;
    int m_quitNum;

    // LoadOrOpenUI 在 Start 之前就调用 OpenUI，所以在 Awake 里查找
    void Awake()
    {
        Main.SetData(this);
        m_gold = transform.Find("gold").GetComponent<Text>();
        m_diamond = transform.Find("diamond").GetComponent<Text>();
        m_plane = transform.Find("plane").GetComponent<Image>();
        m_quit = transform.Find("quit").gameObject;
        AddBtn(m_listBtn, "startBtn", StartBtn);
        AddBtn(m_listBtn, "roleBtn", RoleBtn);
        AddBtn(m_listBtn, "mallBtn", MallBtn);
        AddBtn(m_listBtn, "quitBtn", QuitBtn);
        AddBtn(m_listQuitBtn, "quit/confirmBtn", ConfirmBtn);
        AddBtn(m_listQuitBtn, "quit/cancelBtn", CancelBtn);
        RefreshCurrency();
        RefreshPlaneShow();
    }

    void Start()
    {
        MovePointer(0);
    }

    void AddBtn(List<Button> list, string path, System.Action<GameObject> call)
    {
        Button btn = transform.Find(path).GetComponent<Button>();
        // Each call has its own btn local, so every listener passes its own button's object.
        btn.onClick.AddListener(delegate () { call(btn.gameObject); });
        list.Add(btn);
    }

    void StartBtn(GameObject obj)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        Main.OnGame();
    }

    void RoleBtn(GameObject obj)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        CUIManage.Instance.SwitchUI(EUIType.UIRole);
    }

    void MallBtn(GameObject obj)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        CUIManage.Instance.SwitchUI(EUIType.UIMall);
    }

    /// <summary>
    /// 打开退出对话框，指针默认在取消上
    /// </summary>
    public void QuitBtn(GameObject obj)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        // The dialog must be active before MovePointer runs, so the move happens within the
        // confirm/cancel pair. -1 matches no case in PosCalculate, so m_quitNum stays 1 and the
        // pointer lands on cancel instead of being reset to confirm.
        m_quit.SetActive(true);
        m_quitNum = 1;
        MovePointer(-1);
    }

    void ConfirmBtn(GameObject obj)
    {
        Application.Quit();
    }

    /// <summary>
    /// 关闭对话框；从游戏界面打开的则回到游戏界面（Main.UItype）
    /// </summary>
    void CancelBtn(GameObject obj)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        m_quit.SetActive(false);
        // A Main.UItype other than UIStart names another screen to show. This one is hidden, that
        // screen is opened, and the field is reset so that a later cancel stays on the start
        // screen.
        if (Main.UItype != EUIType.UIStart)
        {
            gameObject.SetActive(false);
            CUIManage.Instance.LoadOrOpenUI(Main.UItype);
            Main.UItype = EUIType.UIStart;
        }
        Main.curOpenUI.MovePointer(0);
    }

    public void RefreshPlaneShow()
    {
        m_plane.sprite = CUIManage.Instance.GetPic(Hero.Instance.curPlandCurLv.data.pic);
    }

    public override void OpenUI(EUIType type)
    {
        base.OpenUI(type);
        // Hidden after the base call, so reopening the start screen never shows a dialog that was
        // left open.
        m_quit.SetActive(false);
    }

    public override void OpenPerform()
    {
        RefreshCurrency();
        RefreshPlaneShow();
    }

    public override void RefreshCurrency()
    {
        m_gold.text = Hero.Instance.currency.GetGold().ToString();
        m_diamond.text = Hero.Instance.currency.GetDiamond().ToString();
    }

    // 对话框打开时在确定/取消间移动（-1 只放置指针）
    public override void MovePointer(int type)
    {
        Button btn;
        if (m_quit.activeSelf)
        {
            // A max of 1 gives a wrapping pair: right from cancel (1) goes to confirm (0).
            m_quitNum = PosCalculate(1, type, 0, m_quitNum);
            btn = m_listQuitBtn[m_quitNum];
        }
        else
        {
            m_num = PosCalculate(m_listBtn.Count - 1, type, 0, m_num);
            btn = m_listBtn[m_num];
        }
        CUIManage.Instance.pointer.position = btn.transform.position;
    }

    public override void Determine()
    {
        if (m_quit.activeSelf)
        {
            m_listQuitBtn[m_quitNum].onClick.Invoke();
        }
        else
        {
            m_listBtn[m_num].onClick.Invoke();
        }
    }

    public override void Return()
    {
        if (m_quit.activeSelf)
        {
            // CancelBtn ignores its argument, so null is fine here.
            CancelBtn(null);
        }
        else if (Main.version == TVVersion.SyriDorVersion)
        {
            // Only this version opens the dialog on Esc. Main.UItype is set first so that cancel
            // keeps the start screen; in other versions Esc does nothing here.
            Main.UItype = EUIType.UIStart;
            QuitBtn(null);
        }
    }
}

/*
 * Shop screen: it builds one list of eight buttons (three diamond packs, planes 2 to 5, return)
 * that serves both mouse clicks and the key-driven pointer, sends purchases to Main.myApi, and
 * credits the results when GetDiamond or GetPhone is called back. MovePointer keeps m_num as the
 * pointer's index in that list, and Determine fires that button's onClick, so key and mouse input
 * take the same path, sound included.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商城：买钻石、买飞机（经 Main.myApi 计费，到账回调 GetDiamond/GetPhone）
/// </summary>
public class CUIMall : MainUI
{
    //钻石包 1..3 的数量（4 由 AndroidAdmobAPI 自己处理）
    static readonly int[] m_diamondPack = { 0, 60, 300, 680 };

    Text m_gold;
    Text m_diamond;
    //钻石1-3、飞机2-5、返回
    List<Button> m_listBtn = new List<Button>();
    int m_num;

    void Awake()
    {
        Main.SetData(this);
        m_gold = transform.Find("gold").GetComponent<Text>();
        m_diamond = transform.Find("diamond").GetComponent<Text>();
        for (int i = 1; i < m_diamondPack.Length; i++)
        {
            // The delegate captures the variable itself, so without this copy every button would
            // see the loop's final value: 4 for the diamond buttons and 6 for the plane buttons.
            int n = i;
            AddBtn("diamond" + n, delegate () { BuyDiamondBtn(n); });
        }
        for (int i = 2; i <= 5; i++)
        {
            int n = i;
            AddBtn("plane" + n, delegate () { BuyPlaneBtn(n); });
        }
        AddBtn("returnBtn", ReturnUI);
        RefreshCurrency();
    }

    void Start()
    {
        // Runs after Awake has filled m_listBtn, so index 0 (diamond1) exists.
        MovePointer(0);
    }

    void AddBtn(string path, UnityEngine.Events.UnityAction call)
    {
        Button btn = transform.Find(path).GetComponent<Button>();
        btn.onClick.AddListener(call);
        m_listBtn.Add(btn);
    }

    void BuyDiamondBtn(int n)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        Main.myApi.BuyDiamond(n);
    }

    /// <summary>
    /// 已拥有的飞机不再购买
    /// </summary>
    void BuyPlaneBtn(int n)
    {
        if (Hero.Instance.IsHavePlane(n))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            return;
        }
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        Main.myApi.BuyPlane(n);
    }

    /// <summary>
    /// 计费成功：钻石到账
    /// </summary>
    public void GetDiamond(int n)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
        Hero.Instance.currency.AddCurrency(ECurrency.EDiamond, m_diamondPack[n]);
    }

    /// <summary>
    /// 计费成功：获得飞机并存档
    /// </summary>
    public void GetPhone(int n)
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
        Hero.Instance.AddPlandCurLv(n);
        LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_planeLvData);
    }

    void ReturnUI()
    {
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        CUIManage.Instance.SwitchUI(EUIType.UIStart);
        // This runs after the switch, so it resets the pointer on the screen now held in
        // Main.curOpenUI, not on this one.
        Main.curOpenUI.MovePointer(0);
    }

    public override void OpenPerform()
    {
        RefreshCurrency();
        MovePointer(0);
    }

    public override void RefreshCurrency()
    {
        m_gold.text = Hero.Instance.currency.GetGold().ToString();
        m_diamond.text = Hero.Instance.currency.GetDiamond().ToString();
    }

    public override void MovePointer(int type)
    {
        // Wraps over indices 0..7: left or up from diamond1 reaches returnBtn, and right or down
        // from returnBtn goes back to diamond1.
        m_num = PosCalculate(m_listBtn.Count - 1, type, 0, m_num);
        CUIManage.Instance.pointer.position = m_listBtn[m_num].transform.position;
    }

    public override void Determine()
    {
        m_listBtn[m_num].onClick.Invoke();
    }

    public override void Return()
    {
        ReturnUI();
    }
}

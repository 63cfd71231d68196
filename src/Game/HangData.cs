/*
 * Shows the floating name, HP bar and life icons for one plane, looking the plane up by oid each
 * time through the scenario manager. Update repositions it every frame 60 units above the plane's
 * UI point; the HP and life displays change only when their refresh methods are called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞机头顶的名字、血条和生命标签
/// </summary>
public class HangData : MonoBehaviour
{
    public Transform tran;
    public Text name;
    public RectTransform rect;
    public Image showSli;
    public int oid;
    GameObject[] m_lifeList;

    public void Init(Transform tran, Text name, Image showSli, int oid, GameObject life1, GameObject life2, GameObject life3)
    {
        this.tran = tran;
        this.name = name;
        this.showSli = showSli;
        this.oid = oid;
        rect = tran.GetComponent<RectTransform>();
        m_lifeList = new GameObject[] { life1, life2, life3 };
    }

    /// <summary>
    /// 刷新血条
    /// </summary>
    public void RefreshHpShow()
    {
        CPlayer player = Main.scenarioManage.GetPlayerData(oid);
        if (player != null)
        {
            // Float division gives the fill: 30 of 120 HP fills a quarter.
            showSli.fillAmount = player.m_curHp / (float)player.m_maxHp;
        }
    }

    /// <summary>
    /// 显示剩余生命
    /// </summary>
    public void RefreshLifeShow(int lifeNum)
    {
        for (int i = 0; i < m_lifeList.Length; i++)
        {
            // With 2 lives the first two icons show; any value of 3 or more shows all three.
            m_lifeList[i].SetActive(i < lifeNum);
        }
    }

    void Update()
    {
        CPlayer player = Main.scenarioManage.GetPlayerData(oid);
        if (player == null || player.obj == null)
        {
            return;
        }
        // 跟随飞机，向上偏移
        tran.position = CUIManage.Instance.WorldToUIPoint(player.obj.transform) + new Vector3(0, 60, 0);
    }
}

/*
 * Runs each pickup on the map: Init gives it a type, a pickup radius and an experience tier and
 * places it at random, and DropInit marks it as a kill drop, reserved for the given killer for 5 s
 * and removed after 20 s. Every unpaused game frame Update scans the players, pulls experience
 * toward magnetised ones and hands the item to the first living eligible player inside the radius.
 * PickUp applies the effect, gives feedback only to the main player, then destroys kill drops or
 * moves map items to a new random spot.
 */
using UnityEngine;
using Constant;

/// <summary>
/// 经验球和道具：活着的飞机进入拾取半径即拾取；地图道具拾取后换个位置，掉落的经验拾取后销毁
/// </summary>
public class CDropProps : MonoBehaviour
{
    public DropProps type;
    float m_radius;         //拾取半径
    int m_expType;          //经验球 1..3
    bool m_isDrop;          //击杀掉落的经验
    CPlayer m_target;       //私有拾取者
    float m_privateTime;

    public void Init(DropProps type, float radius, int expType)
    {
        this.type = type;
        m_radius = radius;
        m_expType = expType;
        transform.position = Main.scenarioManage.GetRandomPos();
    }

    /// <summary>
    /// 掉落经验：先只给击杀者拾取一会，20 秒后消失
    /// </summary>
    public void DropInit(CPlayer target, Vector3 pos)
    {
        // Sets no type or radius, so those still come from Init, and this must run after Init
        // because Init also sets the position.
        m_isDrop = true;
        m_target = target;
        // With no killer there is no reservation; map items never set this, so their timer is
        // negative from the first frame and anyone can collect them.
        m_privateTime = target != null ? 5f : 0f;
        transform.position = pos + (Vector3)(Random.insideUnitCircle * 15);
        Destroy(gameObject, 20);
    }

    void Update()
    {
        if (Main.isSuspended || !Main.isGame)
        {
            return;
        }
        m_privateTime -= Time.deltaTime;
        foreach (var i in Main.scenarioManage.mapPlayer)
        {
            CPlayer p = i.Value;
            if (p == null || p.IsDeath() || (m_privateTime > 0 && p != m_target))
            {
                continue;
            }
            float d = Vector3.Distance(p.transform.position, transform.position);
            // d is measured before the pull, so the pickup test below uses the distance at the
            // start of this frame.
            if (p.isMagnet && type == DropProps.EXP && d < 60)
            {
                // 磁铁把经验吸过来
                transform.position = Vector3.MoveTowards(transform.position, p.transform.position, 150 * Time.deltaTime);
            }
            if (d < m_radius)
            {
                PickUp(p);
                // Returning gives one item to one player per frame, which matters for map items
                // that stay alive after PickUp.
                return;
            }
        }
    }

    void PickUp(CPlayer p)
    {
        string name = null;
        Sound sound = Sound.EExp;
        switch (type)
        {
            case DropProps.EXP:
                // Tier 1 gives 20, tier 2 gives 15, any other tier gives 10.
                p.AddExp(m_expType == 1 ? 20 : (m_expType == 2 ? 15 : 10));
                break;
            case DropProps.Missle:
                p.AddProps(AttackType.EMissile, 3);
                name = "导弹";
                break;
            case DropProps.ScatteringMissile:
                p.AddProps(AttackType.ScatteringMissile, 3);
                name = "分散追踪弹";
                break;
            case DropProps.RayBall:
                p.AddProps(AttackType.ERay, 3);
                name = "击光球";
                break;
            case DropProps.EXPPackage:
                p.AddExp(100);
                name = "经验包";
                break;
            case DropProps.HPPackage:
                p.AddHp(50);
                name = "生命包";
                sound = Sound.EHp;
                break;
            case DropProps.Shield:
                p.OpenShield(5);
                name = "护盾";
                break;
            case DropProps.Magnet:
                p.OpenMagnet(10);
                name = "磁铁";
                break;
        }
        // Plain experience leaves name null, so it plays the sound without a pickup banner.
        if (p == Main.mainPlayer)
        {
            if (name != null)
            {
                Main.uiGame.GetDropShow(name);
            }
            Main.audioControl.PlaySound(AudioType.EUpSound, sound);
        }
        if (m_isDrop)
        {
            Destroy(gameObject);
        }
        else
        {
            transform.position = Main.scenarioManage.GetRandomPos();
        }
    }

    public void Clear()
    {
        Destroy(gameObject);
    }
}

/*
 * Drives every projectile: Send sets one up from its owner and attack type, and Update moves it,
 * steers homing types toward a target and checks for a hit each frame. Bullets fly straight at 200
 * for 0.8 s with lead aiming, rays fly straight at 320 for 4 s with a larger hit radius, and
 * missiles and scattering missiles home in at the owner's missile speed for 4 s. A hit is any
 * living player other than the owner inside the radius; it ends the projectile and passes the
 * damage to that player's Hurt.
 */
using UnityEngine;
using Constant;

/// <summary>
/// 子弹、导弹、激光球、分散追踪弹：导弹类追踪目标，按距离判定命中
/// </summary>
public class CBullet : MonoBehaviour
{
    CPlayer m_owner;
    CPlayer m_target;
    AttackType m_type;
    int m_damage;
    float m_speed;
    float m_lifeTime;
    float m_radius;

    /// <summary>
    /// 从 skill/ 下加载并发射一枚
    /// </summary>
    public static void Send(CPlayer owner, AttackType type, CPlayer target, float angle)
    {
        GameObject obj = CUIManage.Instance.GetPreset("skill/" + type.ToString());
        obj.transform.parent = CUIManage.Instance.skillParent;
        obj.transform.position = owner.transform.position;
        obj.transform.eulerAngles = new Vector3(0, 0, angle);
        CBullet b = obj.GetComponent<CBullet>();
        bool isBullet = type == AttackType.EBullet;
        b.m_owner = owner;
        // 只有导弹类追踪目标
        b.m_target = isBullet || type == AttackType.ERay ? null : target;
        b.m_type = type;
        b.m_damage = owner.GetAttack(type);
        b.m_speed = isBullet ? 200 : (type == AttackType.ERay ? 320 : owner.GetMissileSpeed());
        b.m_lifeTime = isBullet ? 0.8f : 4f;
        b.m_radius = type == AttackType.ERay ? 14 : 10;
        if (isBullet && target != null)
        {
            // 子弹直线飞行，瞄准目标的提前量
            Vector3 tag = target.transform.position;
            // Leads the aim by 40 units per 200 units of distance along the target's heading; a
            // target 100 away shifts the aim point 20 units ahead of it.
            tag += target.transform.up * Vector3.Distance(tag, owner.transform.position) / 200 * 40;
            Vector3 dir = tag - owner.transform.position;
            // Atan2(-x, y) gives the z rotation that turns the local up axis onto dir, matching
            // how every mover here advances along transform.up.
            obj.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg);
        }
        // Counted per projectile, so a scattering volley adds five shots to the hit-rate
        // denominator.
        owner.AddShot();
    }

    public static void LoadEffect(string path, Vector3 pos)
    {
        GameObject obj = CUIManage.Instance.GetPreset(path);
        obj.transform.parent = CUIManage.Instance.skillEffect;
        obj.transform.position = pos;
        Destroy(obj, 0.5f);
    }

    void Update()
    {
        if (Main.isSuspended)
        {
            return;
        }
        float dt = Time.deltaTime;
        // Lifetime only runs while not paused, so pausing also freezes expiry.
        if ((m_lifeTime -= dt) <= 0)
        {
            Destroy(gameObject);
            return;
        }
        if (m_target != null && !m_target.IsDeath())
        {
            Vector3 dir = m_target.transform.position - transform.position;
            // Turns at most 180 degrees per second; once the target dies the projectile keeps its
            // last heading.
            float angle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg, 180 * dt);
            transform.eulerAngles = new Vector3(0, 0, angle);
        }
        transform.position += transform.up * m_speed * dt;
        foreach (var i in Main.scenarioManage.mapPlayer)
        {
            CPlayer p = i.Value;
            if (p == null || p == m_owner || p.IsDeath()
                || Vector3.Distance(p.transform.position, transform.position) > m_radius)
            {
                continue;
            }
            if (m_owner != null)
            {
                m_owner.AddHit();
            }
            if (m_type != AttackType.EBullet)
            {
                LoadEffect("effect/boom", transform.position);
            }
            if (m_type != AttackType.EBullet && (p == Main.mainPlayer || m_owner == Main.mainPlayer))
            {
                Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.EMissleExplosion);
            }
            // Destroy takes effect at the end of the frame, so Hurt below still runs; the return
            // stops one projectile from hitting two players. A shielded target still uses up the
            // projectile.
            Destroy(gameObject);
            p.Hurt(m_damage, m_owner);
            return;
        }
    }
}

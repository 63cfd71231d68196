/*
 * Simulates one plane, player or bot: each unpaused frame it regrows missiles, counts down shield
 * and magnet, picks the nearest enemy within 100, turns toward a target angle, moves along
 * transform.up clamped to the map bounds and fires a bullet every 0.4 s while an enemy is in
 * range. Bots set the target angle in BotThink; the player sets it from the joystick or rotates
 * directly with MoveDirection. Hurt, Death and Revive handle the three lives, StatAttribute tracks
 * experience and level, and SkillManage tracks missile and pickup charges.
 */
using UnityEngine;
using UnityEngine.UI;
using Constant;

/// <summary>
/// 玩家和机器人的飞机：一直沿 up 方向飞行，自动射击，3 条命
/// </summary>
public class CPlayer : MonoBehaviour
{
    public int m_oid;
    public string m_name;
    /// <summary>
    /// Type 2 runs BotThink; type 1 drives the player-only UI, sounds and target marker.
    /// </summary>
    public int playerType;      //1 玩家 2 机器人
    public GameObject obj;
    public Transform roateObj;
    public Transform tagPos;
    public bool mainIsTurn;
    public int m_curHp;
    public int m_maxHp;
    public int m_life = 3;
    public bool isMagnet;
    public StatAttribute statAttribute;
    public SkillManage skillManage;
    public PlandCurLv m_planeData;

    float m_tagAngle;       //摇杆目标朝向
    bool m_isRocker;
    bool m_isSpeedUp;
    bool m_isDeath;
    float m_fireTime;       //子弹冷却
    float m_shieldTime;
    float m_magnetTime;
    float m_aiTime;         //机器人决策间隔
    int m_shotNum;
    int m_hitNum;
    CPlayer m_target;
    GameObject m_body;
    GameObject m_shield;

    public void Init(int oid, PlaneData data, int type, PlandCurLv planeData, string name)
    {
        m_oid = oid;
        playerType = type;
        m_planeData = planeData;
        m_name = name;
        obj = gameObject;
        statAttribute = new StatAttribute(this);
        skillManage = new SkillManage(this);
        m_body = transform.Find("plane").gameObject;
        m_shield = transform.Find("shield").gameObject;
        m_body.GetComponent<Image>().sprite = CUIManage.Instance.GetPic(data.pic);
        // Max HP starts at the plane's life attribute; each level-up in StatAttribute adds 10.
        m_maxHp = planeData.GetAttribute(EAttribute.ELife);
        m_curHp = m_maxHp;
        transform.position = Main.scenarioManage.GetRandomPos();
        transform.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
    }

    float GetSpeed()
    {
        // A speed attribute of 30 gives 60 units per second, or 120 while sped up.
        return m_planeData.GetAttribute(EAttribute.ESpeed) * 2f * (m_isSpeedUp ? 2f : 1f);
    }

    float GetTurn()
    {
        // Degrees per second, used by both the joystick steering and MoveDirection.
        return m_planeData.GetAttribute(EAttribute.ETurn) * 2f;
    }

    /// <summary>
    /// 伤害随等级成长
    /// </summary>
    public int GetAttack(AttackType type)
    {
        // At level 3 with missile attack 10, lvAdd is 4, so a missile does 14, a ray 28 and each
        // scattering missile 7, with the integer division rounding halves down.
        int lvAdd = (statAttribute.GetLv() - 1) * 2;
        if (type == AttackType.EBullet)
        {
            return m_planeData.GetAttribute(EAttribute.EBulletAttack) + lvAdd;
        }
        int missile = m_planeData.GetAttribute(EAttribute.EMissileAttack) + lvAdd;
        if (type == AttackType.ERay)
        {
            return missile * 2;
        }
        return type == AttackType.ScatteringMissile ? missile / 2 : missile;
    }

    public float GetMissileSpeed()
    {
        return m_planeData.GetAttribute(EAttribute.EMissileSpeed) * 4f;
    }

    void Update()
    {
        if (Main.isSuspended || m_isDeath)
        {
            return;
        }
        float dt = Time.deltaTime;
        skillManage.Growth(dt);
        // The timer keeps going negative after expiry, which Hurt reads as no shield.
        if ((m_shieldTime -= dt) <= 0)
        {
            m_shield.SetActive(false);
        }
        isMagnet = (m_magnetTime -= dt) > 0;
        // Refreshed every frame and reused both by the auto-fire check and by bullets in
        // SendSkill.
        m_target = GetNearEnemy(100);
        if (playerType == 2)
        {
            BotThink(dt);
        }
        // 朝向从 transform 读取，漩涡可以直接旋转飞机
        float angle = transform.eulerAngles.z;
        // Once MoveDirection has set mainIsTurn, joystick steering is ignored here until that flag
        // is cleared.
        if (m_isRocker && !mainIsTurn)
        {
            angle = Mathf.MoveTowardsAngle(angle, m_tagAngle, GetTurn() * dt);
        }
        transform.eulerAngles = new Vector3(0, 0, angle);
        Vector3 pos = transform.position + transform.up * GetSpeed() * dt;
        float x = CUIManage.Instance.x1, y = CUIManage.Instance.y1;
        // Clamping only stops the plane at the edge without changing its heading; bots turn back
        // through the edge check in BotThink.
        transform.position = new Vector3(Mathf.Clamp(pos.x, -x, x), Mathf.Clamp(pos.y, -y, y), 0);
        if (playerType == 1 && tagPos != null)
        {
            tagPos.position = m_target != null ? m_target.transform.position : new Vector3(10000, 0, 0);
        }
        // With no enemy in range the timer runs below zero, so the first enemy to enter is shot at
        // on that same frame.
        if ((m_fireTime -= dt) <= 0 && m_target != null)
        {
            m_fireTime = 0.4f;
            SendSkill(AttackType.EBullet);
        }
    }

    /// <summary>
    /// 机器人：追最近的敌人，没有就去吃经验，靠边时回中心
    /// </summary>
    void BotThink(float dt)
    {
        // Decides twice a second; between decisions Update keeps steering toward the last target
        // angle.
        if ((m_aiTime -= dt) > 0)
        {
            return;
        }
        m_aiTime = 0.5f;
        Vector3 pos = transform.position;
        Vector3 tag = Vector3.zero;
        CPlayer enemy = GetNearEnemy(150);
        // Within 30 units of any bound the bot heads for the origin before anything else.
        if (Mathf.Abs(pos.x) > CUIManage.Instance.x1 - 30 || Mathf.Abs(pos.y) > CUIManage.Instance.y1 - 30)
        {
            tag = Vector3.zero;
        }
        else if (enemy != null)
        {
            tag = enemy.transform.position;
            // A 15% chance per decision, about one attempt every 3.3 s while chasing; Use rejects
            // it when no charge is left.
            if (Random.value < 0.15f)
            {
                SendSkill(skillManage.curUse);
            }
        }
        else
        {
            float min = float.MaxValue;
            // With no drop props tag stays zero and the bot heads for the origin.
            foreach (var i in Main.scenarioManage.mapDroprops)
            {
                float d = Vector3.Distance(i.Value.transform.position, pos);
                if (d < min)
                {
                    min = d;
                    tag = i.Value.transform.position;
                }
            }
        }
        SetTagAngle(tag - pos);
    }

    void SetTagAngle(Vector3 dir)
    {
        m_isRocker = true;
        m_tagAngle = Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// 范围内最近的活着的敌机
    /// </summary>
    public CPlayer GetNearEnemy(float range)
    {
        CPlayer what = null;
        foreach (var i in Main.scenarioManage.mapPlayer)
        {
            CPlayer p = i.Value;
            if (p == null || p == this || p.IsDeath())
            {
                continue;
            }
            float d = Vector3.Distance(p.transform.position, transform.position);
            // range shrinks to each closer match, so the result is the nearest living enemy
            // strictly inside the starting range, and ties keep the first one found.
            if (d < range)
            {
                range = d;
                what = p;
            }
        }
        return what;
    }

    public void MoveDirection(int dir)
    {
        if (Main.isSuspended || m_isDeath)
        {
            return;
        }
        mainIsTurn = true;
        m_isRocker = false;
        // Rotates the transform directly, bypassing the target angle.
        transform.Rotate(0, 0, dir * GetTurn() * Time.deltaTime);
    }

    public void RockerDirection(Vector2 dir)
    {
        SetTagAngle(dir);
        if (roateObj != null)
        {
            // Points the direction indicator's parent at the angle the plane is turning toward.
            roateObj.parent.eulerAngles = new Vector3(0, 0, m_tagAngle);
        }
    }

    public void SpeedUp()
    {
        m_isSpeedUp = true;
    }

    public void CancelSpeedUp()
    {
        m_isSpeedUp = false;
    }

    public void SendSkill(AttackType type)
    {
        if (Main.isSuspended || m_isDeath)
        {
            return;
        }
        // The charge is spent before firing, and one charge covers the whole scattering volley.
        if (!skillManage.Use(type))
        {
            if (playerType == 1)
            {
                Main.uiGame.MissleInsufficient();
            }
            return;
        }
        // Bullets use the target found this frame within 100; other skills look up to 200.
        CPlayer target = type == AttackType.EBullet ? m_target : GetNearEnemy(200);
        float angle = transform.eulerAngles.z;
        if (type == AttackType.ScatteringMissile)
        {
            // Five missiles at -40, -20, 0, 20 and 40 degrees from the heading.
            for (int i = -2; i <= 2; i++)
            {
                CBullet.Send(this, type, target, angle + i * 20);
            }
        }
        else
        {
            CBullet.Send(this, type, target, angle);
        }
        if (playerType == 1)
        {
            Sound s = type == AttackType.EBullet ? Sound.EBullet1 : (type == AttackType.ERay ? Sound.ESendRay : Sound.ESendMissle);
            Main.audioControl.PlaySound(AudioType.EbtnSound, s);
        }
    }

    public void AddShot()
    {
        m_shotNum++;
    }

    public void AddHit()
    {
        m_hitNum++;
    }

    public int GetHitChance()
    {
        // Integer percent rounded down: 3 hits from 8 shots gives 37.
        return m_shotNum == 0 ? 0 : m_hitNum * 100 / m_shotNum;
    }

    public bool IsDeath()
    {
        return m_isDeath;
    }

    /// <summary>
    /// 受到伤害，护盾期间无效
    /// </summary>
    public void Hurt(int damage, CPlayer killer)
    {
        if (m_isDeath || m_shieldTime > 0)
        {
            return;
        }
        m_curHp = Mathf.Max(0, m_curHp - damage);
        Main.uiGame.SetHpBarShow(m_oid);
        if (m_curHp > 0)
        {
            // With max HP 100 the alarm starts below 30.
            if (playerType == 1 && m_curHp < m_maxHp * 0.3f)
            {
                Main.audioControl.PlaySound(AudioType.EAlarm, Sound.EAlarm);
            }
            return;
        }
        Death(killer);
    }

    void Death(CPlayer killer)
    {
        m_isDeath = true;
        m_body.SetActive(false);
        m_shield.SetActive(false);
        CBullet.LoadEffect("effect/boom", transform.position);
        if (killer != null)
        {
            KillManage.Instance.GetKillData(killer.m_oid).AddKill(m_oid);
            // The killer's drop grows with the victim's score: 250 points gives 40 + 25 = 65
            // experience.
            Main.scenarioManage.LoadDropExp(killer.m_oid, 40 + statAttribute.GetIntegral() / 10, transform.position, killer);
        }
        // 连杀音效先播，同一帧的爆炸音不会打断它
        Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.EExplosionDeath);
        // A death with no killer passes 0 as the ender's oid.
        KillManage.Instance.GetKillData(m_oid).EndCombo(killer != null ? killer.m_oid : 0);
        Main.uiGame.RefreshCombo();
        m_life--;
        Main.uiGame.RefreshLife(m_oid, m_life);
        Main.uiGame.DownOrOpenHang(m_oid, false);
        if (playerType == 1)
        {
            Main.audioControl.StopSound(AudioType.EAlarm);
        }
        if (m_life > 0)
        {
            // Invoked by method name, so renaming Revive breaks respawning; a plane on its last
            // life stays dead, and only the player's final death opens the settlement screen.
            Invoke("Revive", 3);
        }
        else if (playerType == 1)
        {
            Main.uiGame.OpenSettlement();
        }
    }

    /// <summary>
    /// 复活到随机位置，满血
    /// </summary>
    void Revive()
    {
        m_isDeath = false;
        m_body.SetActive(true);
        // Only HP, body and position are restored; level, skill charges and remaining lives carry
        // over.
        m_curHp = m_maxHp;
        transform.position = Main.scenarioManage.GetRandomPos();
        Main.uiGame.DownOrOpenHang(m_oid, true);
        Main.uiGame.SetHpBarShow(m_oid);
    }

    public void AddExp(int exp)
    {
        statAttribute.AddExp(exp);
    }

    public void AddHp(int hp)
    {
        m_curHp = Mathf.Min(m_maxHp, m_curHp + hp);
        Main.uiGame.SetHpBarShow(m_oid);
    }

    public void AddProps(AttackType type, int count)
    {
        skillManage.AddProps(type, count);
    }

    public void OpenShield(float time)
    {
        m_shieldTime = time;
        m_shield.SetActive(true);
    }

    public void OpenMagnet(float time)
    {
        m_magnetTime = time;
        // Set at once so the magnet works this frame, before Update recomputes it from the timer.
        isMagnet = true;
    }

    public void Clear()
    {
        // Cancels a pending Revive before the object is destroyed.
        CancelInvoke();
        Destroy(gameObject);
    }
}

/// <summary>
/// 积分、经验和等级；升级加生命上限
/// </summary>
public class StatAttribute
{
    CPlayer m_player;
    int m_integral;
    int m_exp;
    int m_lv = 1;

    public StatAttribute(CPlayer player)
    {
        m_player = player;
    }

    public int GetIntegral() { return m_integral; }
    /// <summary>
    /// Experience needed for the next level: 100 at level 1, growing by 50 per level.
    /// </summary>
    public int GetMaxExp() { return 100 + (m_lv - 1) * 50; }
    public int GetCurExp() { return m_exp; }
    public int GetLv() { return m_lv; }

    public void AddExp(int exp)
    {
        m_integral += exp;
        m_exp += exp;
        bool isUp = false;
        // One gain can cross several levels: at level 1 with 0 experience, gaining 260 reaches
        // level 3 with 10 left over, adds 20 max HP and heals 10 once; the score keeps the whole
        // gain and never drops.
        while (m_exp >= GetMaxExp())
        {
            m_exp -= GetMaxExp();
            m_lv++;
            m_player.m_maxHp += 10;
            isUp = true;
        }
        if (isUp)
        {
            m_player.AddHp(10);
        }
        if (m_player.playerType == 1)
        {
            if (isUp)
            {
                Main.uiGame.LvPrompt();
                Main.uiGame.RefreshLv();
            }
            Main.uiGame.RefreshExp();
        }
        // Rankings refresh on every plane's gain, bots included.
        Main.uiGame.RefreshRanking();
        Main.uiGame.RefreshMyRanking();
    }
}

/// <summary>
/// 技能：导弹随时间恢复，拾取的道具替换当前技能直到用完
/// </summary>
public class SkillManage
{
    public const int MaxMissile = 5;
    CPlayer m_player;
    /// <summary>
    /// A pickup skill replaces the missile as the current skill until its charges run out.
    /// </summary>
    public AttackType curUse = AttackType.EMissile;
    int m_missile = 3;
    int m_props;
    public float m_curGrowthTime;
    /// <summary>
    /// Seconds per regrown missile.
    /// </summary>
    public float MaxGrowthTime = 6;

    public SkillManage(CPlayer player)
    {
        m_player = player;
    }

    public int GetProps()
    {
        return curUse == AttackType.EMissile ? m_missile : m_props;
    }

    public bool IsGrowthMissileShow()
    {
        return curUse == AttackType.EMissile && m_missile < MaxMissile;
    }

    public void Growth(float dt)
    {
        // Regrowth pauses at 5 or more; missile pickups can raise the count above 5, since
        // AddProps does not cap it.
        if (m_missile >= MaxMissile)
        {
            return;
        }
        m_curGrowthTime += dt;
        if (m_curGrowthTime >= MaxGrowthTime)
        {
            // Any time past 6 s is discarded rather than carried over.
            m_curGrowthTime = 0;
            m_missile++;
            Refresh();
        }
    }

    /// <summary>
    /// 消耗一次技能，子弹无限
    /// </summary>
    public bool Use(AttackType type)
    {
        if (type == AttackType.EBullet)
        {
            return true;
        }
        // Missiles can be spent even while a pickup skill is current.
        if (type == AttackType.EMissile)
        {
            if (m_missile <= 0)
            {
                return false;
            }
            m_missile--;
        }
        else
        {
            // Only the current pickup type can be used.
            if (type != curUse || m_props <= 0)
            {
                return false;
            }
            if (--m_props <= 0)
            {
                // Spending the last pickup charge returns the current skill to missiles.
                curUse = AttackType.EMissile;
            }
        }
        Refresh();
        return true;
    }

    public void AddProps(AttackType type, int count)
    {
        if (type == AttackType.EMissile)
        {
            m_missile += count;
        }
        else
        {
            if (curUse != type)
            {
                // Switching type discards the old charges: holding 2 rays and picking up 3
                // scattering missiles leaves 3 scattering missiles and no rays.
                m_props = 0;
            }
            curUse = type;
            m_props += count;
        }
        Refresh();
    }

    void Refresh()
    {
        if (m_player.playerType == 1)
        {
            Main.uiGame.RefreshPropsPicShow();
        }
    }
}

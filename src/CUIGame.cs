/*
 * Runs the in-match HUD: Start finds the widgets by path and wires the buttons, and each Update,
 * unless Main.isSuspended is set, runs the match clock, the arrow keys, the boost gauge, the
 * missile growth bar and the announcement queue. Other code calls the public Refresh and prompt
 * methods when player state changes. The HUD keeps a dictionary of health bars keyed by player oid
 * and a five-row leaderboard. gameType picks the in-play, pause or settlement screen, and
 * MovePointer, Determine and Return move a pointer over the pause or settlement buttons.
 * Settlement works out a gold reward and grants it; returning or replaying clears the scene and
 * the bars.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Constant;

public class CUIGame: MainUI 
{
    public Transform smallPlaneTra;
    CJoystickManage joystickManage;
    /// <summary>
    /// Remaining match time in seconds. RefreshTime counts it down from 300 and stops once it
    /// reaches zero or isTime is false.
    /// </summary>
    float startTime = 300;

    /// <summary>
    /// Two announcement slots used in turn. announcementNum indexes the slot now in use, and
    /// announcementShow is true when the next queued message may go on screen.
    /// </summary>
    Animator[] announcementAnList = new Animator[2];
    Text[] announcementList = new Text[2];
     int announcementNum;
     bool announcementShow = true;

    /// <summary>
    /// 公告的列表
    /// </summary>
    List<string> informationList = new List<string>();
    /// <summary>
    /// 提示时间
    /// </summary>
    float announcementTime;
    
    Animator upgrade;
    Text upgradeText;
    
    Animator life;
    Animator bullet;
    Animator missle;

   /// <summary>
   /// Health bars keyed by player oid. LoadHang fills it, and DataClear or ClerPlayer destroy the
   /// bars and empty it. Dictionary.Add throws on a duplicate key, so LoadHang must not run again
   /// until it has been cleared.
   /// </summary>
   Dictionary<int, HangData> dicHang = new Dictionary<int, HangData>();
    GameObject props;
    ArtWordManager missleCount;
    Image missleBar;
    Image props1;
    /// <summary>
    /// Set true only in Start. RefreshTime clears it when the countdown ends, and nothing here sets
    /// it back.
    /// </summary>
    bool isTime;
    Image exp;
    ArtWordManager lv;
    Text time;

    Transform hang;
    public Image speedArticle;
    /// <summary>
    /// Boost gauge in seconds, kept near 0 to 3. SpeedUp drains it while boosting and refills it
    /// otherwise, and the bar shows speedTime / 3.
    /// </summary>
    public float speedTime = 3;
    bool isSpeedUp;

    ArtWordManager combo;

    Text myName;
    Text myIntegral;
    Text myRanking;
    Dictionary<int, RankingData> dicRanking = new Dictionary<int, RankingData>();
    /// <summary>
    /// intList and strList are parallel arrays of integrals and names, one slot per player.
    /// RefreshRanking fills them, and Sort reorders both together.
    /// </summary>
    int[] intList;
    string[] strList;

    /// <summary>
    /// Chooses what MovePointer, Determine and Return act on: play, the pause panel or the
    /// settlement panel.
    /// </summary>
    public EGameType gameType = EGameType.EGame;

    GameObject SettlementParent;
    public GameObject m_JoystickIsMove;

    ArtWordManager score;
    ArtWordManager destroyNum;
    ArtWordManager hit;
    ArtWordManager ranking;
    ArtWordManager gold;

    /// <summary>
    /// Holds the return button, then the reopen button. Determine maps settlementNum 0 and 1 to
    /// them in that order.
    /// </summary>
    List<GameObject> settlementList = new List<GameObject>();

    public Transform stopParent;

    /// <summary>
    /// Holds the continue button, then the return button, matching stopNum 0 and 1 in Determine.
    /// </summary>
    List<GameObject> suspendedBtnList = new List<GameObject>();

    int settlementNum;
    int stopNum;

    void Start() 
    {
        // Order matters here. The Refresh calls below write to widgets that FindObj and
        // LoadRanking look up, so the lookups must run first.
        Main.SetData(this);
        FindObj();
        FindSettlement();
        FindStopObj();
        isTime = true;
        LoadRanking();
        LoadHang();
        RefreshLv();
        RefreshExp();
        RefreshMissleCount();
        RefreshCombo();
        RefreshMyRanking();
        FindBtn1();
            // The on-screen joystick is hidden when not on a phone. OpenPerform and ContinueBtn
            // only show it again when Main.isPhone is true.
            if (!Main.isPhone)
            {
                m_JoystickIsMove.SetActive(false);
            }
    }

    /// <summary>
    /// Button1 clears every dropped prop, and Button2 clears every player except the main one.
    /// </summary>
    void FindBtn1()
    {
        Button btn1 = transform.Find("Button1").GetComponent<Button>();
        btn1.onClick.AddListener(delegate
        {
            ClerDrop(btn1.gameObject);
        });


        Button btn2 = transform.Find("Button2").GetComponent<Button>();
        btn2.onClick.AddListener(delegate
        {
            ClerPlayer(btn2.gameObject);

        });
    }

    void ClerPlayer(GameObject obj) 
    {
        // Destroys every health bar, the main player's included, while clearing only the other
        // players. dicHang is emptied with them, as in DataClear.
        foreach (var i in dicHang)
        {
            Destroy(i.Value.tran.gameObject);
        }
        dicHang.Clear();
        Main.uiSmallMap.Clear();
        foreach (var i in Main.scenarioManage.mapPlayer) 
        {
            // Only the main player is skipped, so every other CPlayer in the scene gets Clear.
            if (i.Value != Main.mainPlayer)
            {
                i.Value.Clear();
            }
        }
    }

    void ClerDrop(GameObject obj) 
    {
        foreach (var i in Main.scenarioManage.mapDroprops) 
        {
            i.Value.Clear();
        }
    }

    void Update()
    {
        // While paused or on the settlement screen (OpenSettlement sets isSuspended), all of these
        // freeze: the clock, steering, the boost gauge, the missile bar and the announcement
        // timer.
        if (Main.isSuspended) 
        {
            return;
        }
        RefreshTime();
        Onkeyboard();
        SpeedUp();
        GrowthMissileShow();
        SendAnnouncement();
    }


    /// <summary>
    /// 查找元素
    /// </summary>
    void FindObj()
    {
        exp = transform.Find("exp").GetComponent<Image>();
        lv = transform.Find("lv").GetComponent<ArtWordManager>();
        combo = transform.Find("combo").GetComponent<ArtWordManager>();

        Text text1 = transform.Find("announcement").GetComponent<Text>();
        announcementList[0] = text1;

        Animator ani1 = text1.gameObject.GetComponent<Animator>();
        announcementAnList[0] = ani1;

        Text text2 = transform.Find("announcement1").GetComponent<Text>();
        announcementList[1] = text2;

        Animator ani2 = text2.gameObject.GetComponent<Animator>();
        announcementAnList[1] = ani2;

        time = transform.Find("time").GetComponent<Text>();
        props = transform.Find("props").gameObject;
        Button button = props.GetComponent<Button>();
        button.onClick.AddListener(delegate
        {
            SendProps(button.gameObject);
        });

        missleCount = transform.Find("count").GetComponent<ArtWordManager>();
        props1 = transform.Find("props1").GetComponent<Image>();
        Button props1Btn = props1.GetComponent<Button>();
        props1Btn.onClick.AddListener(delegate
        {
            SendProps(props1Btn.gameObject);
        });

        speedArticle = transform.Find("speed/speedArticle").GetComponent<Image>();

        hang = transform.Find("hang");

        missleBar = transform.Find("props/missleBar").GetComponent<Image>();

        smallPlaneTra = transform.Find("smallMap");


        upgrade = transform.Find("promptParent/upgrade").GetComponent<Animator>();
        upgradeText = upgrade.GetComponent<Text>();

        life = transform.Find("promptParent/life").GetComponent<Animator>();
        bullet = transform.Find("promptParent/bullet").GetComponent<Animator>();
        missle = transform.Find("promptParent/missle").GetComponent<Animator>();

        GameObject speed = transform.Find("speed").gameObject;
        EventTriggerListener.Get(speed).onDown += DownSpeed;
        EventTriggerListener.Get(speed).onUp += UpSpeed;

        m_JoystickIsMove = transform.Find("m_JoystickIsMove").gameObject;

        joystickManage =  transform.Find("m_JoystickIsMove/PlayerMoveJoystick").GetComponent<CJoystickManage>();
         
        
    }

    void DownSpeed(GameObject obj)
    {
        OnSpeedUp();
    }

    void UpSpeed(GameObject obj)
    {
        DownSpeedUp();
    }

    /// <summary>
    /// 监控键盘
    /// </summary>
    void Onkeyboard()
    {
        // Held arrows steer every frame: left passes 1 and right passes -1. If both are held,
        // MoveDirection runs twice in the frame. Releasing either arrow clears mainIsTurn.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Main.mainPlayer.MoveDirection(1);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Main.mainPlayer.MoveDirection(-1);
        }
        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Main.mainPlayer.mainIsTurn = false;
        }
    }

    void DownSpeedBtn(GameObject obj)
    {
        DownSpeedUp();
    }


    /// <summary>
    /// Truncates startTime to whole seconds and splits it into minutes and leftover seconds. For
    /// example, 125.7 gives 2 and 5, which RefreshTime shows as 2:5.
    /// </summary>
    void ComputationTimeShow(out int minutes, out int seconds)
    {
        minutes = (int)startTime / 60;
        seconds = (int)startTime - minutes * 60;
    }

    /// <summary>
    /// 增加公告信息
    /// </summary>
    /// <param name="str"></param>
    public void AddAnnouncement(string str)
    {
        // Messages queue in informationList, and SendAnnouncement shows them one at a time, oldest
        // first.
        informationList.Add(str);
    }

    public void AddAnnouncement(string str1, string str2)
    {
        informationList.Add(str1 + str2);
    }

    public void AddAnnouncement(string str1, string str2, string str3)
    {
        // The parts are joined as str1, then str3, then str2. For example, ("A", "B", "C") queues
        // "ACB".
        informationList.Add(str1 + str3 + str2);
    }

    /// <summary>
    /// 显示公告信息
    /// </summary>
    public void SendAnnouncement()
    {
        // Runs once per frame from Update. When a slot is free, the oldest message goes into the
        // current text slot and its animation plays. After 2.5 seconds the text is blanked, the
        // message is removed, and the next one uses the other slot, so consecutive messages
        // alternate between announcement and announcement1.
        if (!informationList.Count.Equals(0))
        {

            if (announcementShow)
            {
                announcementList[announcementNum].text = informationList[0];
                announcementAnList[announcementNum].Play("announcement");

                announcementTime = 2.5f;
                announcementShow = false;
            }
            else
            {
                announcementTime -= Time.deltaTime;
                if (announcementTime < 0)
                {
                    announcementList[announcementNum].text = string.Empty;
                    informationList.RemoveAt(0);
                    announcementShow = true;

                    if (announcementNum.Equals(0))
                    {
                        announcementNum = 1;
                    }
                    else
                    {
                        announcementNum = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 等级升
    /// </summary>
    public void LvPrompt()
    {
        upgradeText.gameObject.SetActive(true);
        // DownupgradeText hides the prompt one second later. GetDropShow, MissleInsufficient and
        // SpeedUpInsufficient use the same text and animator, so a newer prompt overwrites the
        // text of an older one.
        Invoke("DownupgradeText", 1);
        Main.audioControl.PlaySound(AudioType.EUpSound, Sound.EUpLv);
        this.upgradeText.text = "<color=green>等级提升</color>";
        this.upgrade.Play("MoveAnimation");
        // The life, bullet and missile prompts start 0.2, 0.4 and 0.6 seconds after the level-up
        // text. They are started with InvokeRepeating, but each handler cancels its own repeat on
        // its first call, so each plays once.
        InvokeRepeating("PlayAnLife",0.2f,1);
        InvokeRepeating("PlayAnBullet", 0.4f, 1);
        InvokeRepeating("PlayAnMissle", 0.6f, 1);
    }

    /// <summary>
    /// 获得掉落提示
    /// 
    /// </summary>
    public void GetDropShow(string str)
    {
        upgradeText.gameObject.SetActive(true);
        Invoke("DownupgradeText", 1);
        string showStr = "<color=white>" + "获得" + "</color>" + "<color=yellow>" + str + "</color>" + "<color=white>" + "道具" + "</color>";
        this.upgradeText.text = showStr;
        this.upgrade.Play("MoveAnimation");
    }

    /// <summary>
    /// 导弹不足提示
    /// </summary>
    public void MissleInsufficient()
    {
        upgradeText.gameObject.SetActive(true);
        Invoke("DownupgradeText", 1);
        string showStr = "<color=red>" + "导弹不足" + "</color>";
        this.upgradeText.text = showStr;
        this.upgrade.Play("MoveAnimation");
    }

    /// <summary>
    /// 加速不足提示
    /// </summary>
    public void SpeedUpInsufficient()
    {
        upgradeText.gameObject.SetActive(true);
        Invoke("DownupgradeText", 1);
        string showStr = "<color=red>" + "机体过热无法加速" + "</color>";
        this.upgradeText.text = showStr;
        this.upgrade.Play("MoveAnimation");
    }


    /// <summary>
    /// Shows the prompt, schedules its hide one second later and cancels its repeating invoke.
    /// CrossFade with zero duration switches straight to MoveAnimation. PlayAnBullet and
    /// PlayAnMissle follow the same pattern.
    /// </summary>
    void PlayAnLife()
    {
        life.gameObject.SetActive(true);
        Invoke("DownAnLife", 1);
        this.life.CrossFade("MoveAnimation", 0);
        CancelInvoke("PlayAnLife");
    }

    void PlayAnBullet()
    {
        bullet.gameObject.SetActive(true);
        Invoke("DownBullet", 1);
        this.bullet.CrossFade("MoveAnimation", 0);
        CancelInvoke("PlayAnBullet");
    }

    void PlayAnMissle()
    {
        missle.gameObject.SetActive(true);
        Invoke("DownMiss", 1);
        this.missle.CrossFade("MoveAnimation", 0);
        CancelInvoke("PlayAnMissle");

    }

    void DownBullet()
    {
        bullet.gameObject.SetActive(false);
    }

    void DownMiss()
    {
        missle.gameObject.SetActive(false);
    }

    void DownAnLife()
    {
        life.gameObject.SetActive(false);
    }

    void DownupgradeText()
    {
        upgradeText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 导弹进度UI显示
    /// </summary>
    void GrowthMissileShow()
    {
        // The bar follows missile growth only while the skill manager reports a growing missile.
        // Otherwise it keeps the value set by RefreshMissleCount.
        if (Main.mainPlayer == null) 
        {
            return;
        }
        if (!Main.mainPlayer.skillManage.IsGrowthMissileShow())
        {
            return;
        }
        var ski = Main.mainPlayer.skillManage;
             // Fill is current growth time over maximum growth time. For example, 1.5 of 6 seconds
             // fills a quarter.
             missleBar.fillAmount =ski.m_curGrowthTime / ski.MaxGrowthTime;
    }

    /// <summary>
    /// 刷新导弹的数量
    /// </summary>
    public void RefreshMissleCount()
    {
        if (Main.mainPlayer == null) { return; }
        if (Main.mainPlayer.skillManage == null) { return; }
        int num = Main.mainPlayer.skillManage.GetProps();
        // Counts of 10 or more sit 15 units further left (x 908 rather than 923).
        if (num >=10)
        {
            missleCount.transform.localPosition = new Vector3(908, -487, 0);
        }
        else
        {
            missleCount.transform.localPosition = new Vector3(923, -487, 0);
        }
        missleCount.SetZi(num.ToString());

        // With no missile growing the bar is set full. While one grows, GrowthMissileShow updates
        // it each frame.
        if (!Main.mainPlayer.skillManage.IsGrowthMissileShow()) 
        {
             missleBar.fillAmount = 1;
        }
    }

    /// <summary>
    /// 发射技能道具
    /// </summary>
    /// <param name="obj"></param>
    void SendProps(GameObject obj)
    {
        // Both prop buttons fire whichever skill is currently selected in skillManage.curUse.
        Main.mainPlayer.SendSkill(Main.mainPlayer.skillManage.curUse);
    }

    /// <summary>
    /// A missile skill uses the props button with its growth bar. Ray and scattering missile hide
    /// that button and show props1 with a sprite from UI/leiqiu or UI/sandan.
    /// </summary>
    public void RefreshPropsPicShow()
    {
        RefreshMissleCount();
        AttackType type = Main.mainPlayer.skillManage.curUse;
        string pic = string.Empty;
        switch (type)
        {
            case AttackType.EMissile:
                props.SetActive(true);
                props1.gameObject.SetActive(false);
                return;
            case AttackType.ERay:
                pic = "UI/leiqiu";
                break;
            case AttackType.ScatteringMissile:
                pic = "UI/sandan";
                break;
        }

        props.SetActive(false);
        props1.gameObject.SetActive(true);
        props1.sprite = CUIManage.Instance.GetPic(pic);
    }

    /// <summary>
    /// 刷新时间
    /// </summary>
    void RefreshTime()
    {
        // Runs only while time remains and isTime is set. The first frame with startTime at or
        // below zero, or with isTime false, clears isTime for good, and the last shown value
        // stays.
        if (startTime > 0 && isTime)
        {
            startTime -= Time.deltaTime;
            int minute;
            int second;
            ComputationTimeShow(out minute, out second);
            time.text = minute + ":" + second;
        }
        else 
        {
            isTime = false;
        }
    }

    /// <summary>
    /// 刷新经验UI
    /// </summary>
    public void RefreshExp()
    {
        if (Main.mainPlayer != null)
        {
            int maxExp = Main.mainPlayer.statAttribute.GetMaxExp();
            int curExp = Main.mainPlayer.statAttribute.GetCurExp();
            // The float cast keeps the fraction. For example, 30 of 120 experience fills a quarter
            // of the bar.
            exp.fillAmount = (float)curExp / maxExp;

        }
    }

    /// <summary>
    /// 刷新等级
    /// </summary>
    public void RefreshLv()
    {
        if (Main.mainPlayer != null)
        {
            lv.SetZi(Main.mainPlayer.statAttribute.GetLv().ToString());
        }
    }

    /// <summary>
    /// 加载所有血条
    /// </summary>
    void LoadHang()
    {
        // Makes one bar per player in mapPlayer, the main player included, labelled with that
        // player's m_name.
        foreach (var i in Main.scenarioManage.mapPlayer)
        {
            CPlayer cp = i.Value;
            HangData data = AddHang(cp.m_oid);
            data.name.text = cp.m_name;
            dicHang.Add(cp.m_oid, data);
        }
    }


    /// <summary>
    /// 克隆一个新的血条
    /// </summary>
    HangData AddHang(int oid)
    {
        // Creates the UI/hang preset under the hang container and resets its scale and position.
        // HangData.Init then receives the oid and the bar's name text, hp fill image and three
        // life icons.
        GameObject obj = CUIManage.Instance.GetPreset("UI/hang");

        obj.transform.parent = hang.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        HangData data = obj.GetComponent<HangData>();
        Text text = obj.transform.Find("name").GetComponent<Text>();
        Image showSli = obj.transform.Find("hangPif").GetComponent<Image>();
        GameObject life1 = obj.transform.Find("life/life1").gameObject;
        GameObject life2 = obj.transform.Find("life/life2").gameObject;
        GameObject life3 = obj.transform.Find("life/life3").gameObject;
        data.Init(obj.transform, text, showSli, oid,life1,life2,life3);
        return data;
    }

    /// <summary>
    /// Shows or hides one player's bar. This method and the two below do nothing for an oid that
    /// has no bar.
    /// </summary>
    public void DownOrOpenHang(int oid, bool b)
    {
        HangData data;
        if (dicHang.TryGetValue(oid, out data))
        {
            data.rect.gameObject.SetActive(b);
        }
    }

    public void SetHpBarShow(int oid)
    {
        HangData data;
        if (dicHang.TryGetValue(oid, out data))
        {
            data.RefreshHpShow();
        }
    }
    public void RefreshLife(int oid, int lifeNum)
    {
        HangData data;
        if (dicHang.TryGetValue(oid, out data))
        {
            data.RefreshLifeShow(lifeNum);
        }
    }

    /// <summary>
    /// 按下加速
    /// </summary>
    public void OnSpeedUp()
    {
        if (Main.mainPlayer == null)
        {
            return;
        }
        // isSpeedUp makes SpeedUp drain the gauge each frame until the button is released or the
        // gauge runs out.
        isSpeedUp = true;
        Main.mainPlayer.SpeedUp();
    }

    /// <summary>
    /// 松开加速
    /// </summary>
    public void DownSpeedUp()
    {
        isSpeedUp = false;
        if (Main.mainPlayer != null) 
        {
          Main.mainPlayer.CancelSpeedUp();
        }
    }

    /// <summary>
    /// Called each unpaused frame. While boosting, the gauge drains one unit per second, so a full
    /// gauge lasts 3 seconds. At zero, the boost is cancelled and the overheat prompt shows.
    /// Otherwise the gauge refills at the same rate, so from 1.5 it takes 1.5 seconds to fill.
    /// Because of the step size, speedTime can pass 0 or 3 by up to one frame's deltaTime.
    /// </summary>
    public void SpeedUp()
    {
        if (isSpeedUp)
        {
            if (speedTime > 0)
            {
                speedTime -= Time.deltaTime;
                speedArticle.fillAmount = speedTime / 3;
            }
            else
            {
                // This clears isSpeedUp, so holding the button down no longer boosts. Boosting
                // resumes only on a new press through DownSpeed.
                DownSpeedUp();
                SpeedUpInsufficient();//加速不足提示
            }
        }
        else
        {
            if (speedTime < 3)
            {
                speedTime += Time.deltaTime;
                speedArticle.fillAmount = speedTime / 3;
            }
        }
    }

    /// <summary>
    /// 刷新连击数
    /// </summary>
    public void RefreshCombo()
    {
        // Shows the main player's current combo from KillManage. Without kill data the previous
        // number stays.
        KillData k = KillManage.Instance.GetKillData(Main.mainPlayer.m_oid);
        if (k == null) 
        {
            return;
        }

        combo.SetZi(k.GetComboNum().ToString());
    }

    /// <summary>
    /// 加载排行
    /// </summary>
    public void LoadRanking()
    {
        // Binds five rows, ranking/name0 to name4, each with a child exp text for the integral,
        // keyed 0 to 4.
        for (int i = 0; i < 5; i++)
        {
            RankingData data = new RankingData();

            data.name = transform.Find("ranking/name" + i).GetComponent<Text>();
            data.integral = data.name.transform.Find("exp").GetComponent<Text>();

            dicRanking.Add(i, data);
        }

        myName = transform.Find("ranking/myName").GetComponent<Text>();
        myIntegral = myName.transform.Find("exp").GetComponent<Text>();
        myRanking = myName.transform.Find("ranking").GetComponent<Text>();
    }

    /// <summary>
    /// 刷新排行
    /// </summary>
    public void RefreshRanking()
    {
        // Copies every player's name and integral into the arrays, sorts them highest first and
        // writes them into the five rows. With seven players, the two lowest do not appear.
        int a = 0;
        if (intList == null || intList.Length != Main.scenarioManage.mapPlayer.Count)
        {
            // Sized from the player count, again whenever it changes.
            intList = new int[Main.scenarioManage.mapPlayer.Count];
            strList = new string[Main.scenarioManage.mapPlayer.Count];
        }

        foreach (var i in Main.scenarioManage.mapPlayer)
        {
            strList[a] = i.Value.m_name;
            intList[a] = i.Value.statAttribute.GetIntegral();
            a++;
        }

        Sort();

        int k = 0;
        foreach (var i in dicRanking)
        {
            // Row k shows the k-th highest integral after Sort; rows past the player count are empty.
            bool hasPlayer = k < intList.Length;
            i.Value.RefreshShow(hasPlayer ? strList[k] : string.Empty, hasPlayer ? intList[k].ToString() : string.Empty);
            k++;
        }
    }

    /// <summary>
    /// 刷新我自己的
    /// </summary>
    public void RefreshMyRanking()
    {
        myName.text = Main.mainPlayer.m_name;
        myIntegral.text = Main.mainPlayer.statAttribute.GetIntegral().ToString();
        myRanking.text = GetMyRanking().ToString();
    }

    /// <summary>
    /// The rank is one plus the number of other players with a strictly higher integral, so tied
    /// players share a place. If the others have 90, 70 and 70 and mine is 70, my rank is 2.
    /// </summary>
    public int GetMyRanking()
    {
        int myIntegral = Main.mainPlayer.statAttribute.GetIntegral();

        int myRanking = 1;
        foreach (var i in Main.scenarioManage.mapPlayer)
        {
            if (i.Value == Main.mainPlayer)
            { continue; }
            if (i.Value.statAttribute.GetIntegral() > myIntegral)
            {
                myRanking++;
            }
        }
        return myRanking;
    }

    /// <summary>
    /// 排序
    /// </summary>
    public void Sort()
    {
        // Insertion sort into descending integral order that moves each name with its integral.
        // Shifting stops at the first entry that is not smaller, so equal values keep their order.
        // [10, 30, 20] becomes [30, 20, 10].
        for (int i = 1; i < intList.Length; i++)
        {
            int key = intList[i];
            string key1 = strList[i]; 

            int j = i;

            while (j > 0 && intList[j-1] < key)
            {
                intList[j] = intList[j-1];
                strList[j] = strList[j-1];
                j--;
            }

            intList[j] = key;
            strList[j] = key1;
        }
    }

    void FindSettlement()
    {
        // The panel's labelled widgets are score, combo, hit, ranking and gold. RefreshSettlement
        // decides what each one shows.
        SettlementParent = transform.Find("settlementParent").gameObject;
        score = SettlementParent.transform.Find("score").GetComponent<ArtWordManager>();
        destroyNum = SettlementParent.transform.Find("combo").GetComponent<ArtWordManager>();
        hit = SettlementParent.transform.Find("hit").GetComponent<ArtWordManager>();
        ranking = SettlementParent.transform.Find("ranking").GetComponent<ArtWordManager>();
        gold = SettlementParent.transform.Find("gold").GetComponent<ArtWordManager>();
        Button returnBtn = SettlementParent.transform.Find("returnBtn").GetComponent<Button>();
        returnBtn.onClick.AddListener(delegate
        {
            ReturnBtn(returnBtn.gameObject);
        });
        Button reopenBtn = SettlementParent.transform.Find("reopenBtn").GetComponent<Button>();
        reopenBtn.onClick.AddListener(delegate
        {
            ReopenBtn(reopenBtn.gameObject);
        });

        settlementList.Add(returnBtn.gameObject);
        settlementList.Add(reopenBtn.gameObject);
    }

    /// <summary>
    /// Leaves the match. It hides the panel, clears the scene and bars, switches to the start UI
    /// and points that UI's pointer at its first entry, then plays the back sound.
    /// </summary>
    void ReturnBtn(GameObject obj)
    {
        gameType = EGameType.EGame;
        DownSettlement();
        DataClear();

        CUIManage.Instance.SwitchUI(EUIType.UIStart);
        MainUI ui = CUIManage.Instance.GetCurActivation();
        ui.MovePointer(0);
        Main.audioControl.PlaySound(AudioType.EBack, Sound.Eback1, true, 1);
    }

    public void ReopenBtn(GameObject obj)
    {
        gameType = EGameType.EGame;
        DownSettlement();
        // Clears the same state as ReturnBtn, but Main.OnGame starts a new match instead of going
        // to the start screen.
        DataClear();
        Main.OnGame();
    }

    /// <summary>
    /// scenarioManage clears the scene objects before the HUD destroys its own bar objects. dicHang
    /// is left empty, so LoadHang can refill it for the next match.
    /// </summary>
    void DataClear()
    {
        Main.uiSmallMap.Clear();

        Main.scenarioManage.ClearAll();
        foreach (var i in dicHang)
        {
            Destroy(i.Value.tran.gameObject);
        }

        dicHang.Clear();
    }

    /// <summary>
    /// gameType is set before MovePointer so the pointer moves over the settlement buttons. Play
    /// stops through isGame and isSuspended, and the joystick colours are made transparent until
    /// OpenPerform restores them.
    /// </summary>
    public void OpenSettlement()
    {
        gameType = EGameType.ESettlement;
        MovePointer(0);
        SettlementParent.SetActive(true);
        RefreshSettlement();
        Main.isGame = false;
        Main.isSuspended = true;
        Main.audioControl.PlaySound(AudioType.EBack, Sound.EVictory, false, 1);
        joystickManage.data.areaColor.a = 0f;
        joystickManage.data.touchColor.a = 0f;
    }

    void DownSettlement()
    {
        SettlementParent.SetActive(false);
        // Moves the shared pointer far off screen rather than deactivating it.
        CUIManage.Instance.pointer.position = new Vector3(10000, 0, 0);
    }

    void RefreshSettlement()
    {
        // score shows the integral, destroyNum total kills, hit the hit chance with a % suffix,
        // and ranking the best combo. Without kill data it logs an error and returns before any
        // reward is granted.
        score.SetZi(Main.mainPlayer.statAttribute.GetIntegral().ToString());
        KillData kd= KillManage.Instance.GetKillData( Main.mainPlayer.m_oid);
        if (kd == null)
        {
            Debug.LogError("没有找到主玩家击杀数据");
            return;
        }
        destroyNum.SetZi(kd.totalKillNum.ToString());
        hit.SetZi(Main.mainPlayer.GetHitChance().ToString(), "%");

        ranking.SetZi(kd.maxComboNum.ToString());
        RefreshReward();//刷新奖励
    }

    /// <summary>
    /// Gold is integral / 100 (integer division, raised to zero if negative), plus 4 per kill and 4
    /// per point of best combo. An integral of 1250, 6 kills and a best combo of 3 give 12 + 24 +
    /// 12 = 48, which is shown and added to the hero's gold.
    /// </summary>
    void RefreshReward()
    {
        int num = 0;

        num += Main.mainPlayer.statAttribute.GetIntegral() / 100;
        if (num < 0) 
        {
            num = 0;
        }
        KillData kd = KillManage.Instance.GetKillData(Main.mainPlayer.m_oid);

        num += kd.totalKillNum*4;
        num += kd.maxComboNum*4;

        gold.SetZi(num.ToString());
        Hero.Instance.currency.AddCurrency(ECurrency.EGold, num);
    }

    public void FindStopObj()
    {
        stopParent = transform.Find("suspended");

        Button continueBtn = stopParent.Find("continueBtn").GetComponent<Button>();
        continueBtn.onClick.AddListener(delegate
        {
            ContinueBtn(continueBtn.gameObject);
        });

        Button returnBtn = stopParent.Find("returnBtn").GetComponent<Button>();
        returnBtn.onClick.AddListener(delegate
        {
            StopReturnBtn(returnBtn.gameObject);
        });

        // backBtn lies outside the pause panel and opens it.
        Button backBtn = transform.Find("backBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(delegate
        {
            OpenStopBtn(backBtn.gameObject);
        });

        suspendedBtnList.Add(continueBtn.gameObject);
        suspendedBtnList.Add(returnBtn.gameObject);
    }

    /// <summary>
    /// Setting Main.isSuspended stops this HUD's Update. The pause panel opens with the pointer on
    /// it, and on phones the joystick is hidden.
    /// </summary>
    void OpenStopBtn(GameObject obj)
    {
        if (Main.isPhone)
        {
            m_JoystickIsMove.SetActive(false);
        }
        Main.isSuspended = true;
        gameType = EGameType.ESuspended;
        stopParent.gameObject.SetActive(true);
        MovePointer(0);
    }

    void DownStop()
    {
        stopParent.gameObject.SetActive(false);
        CUIManage.Instance.pointer.position = new Vector3(100000, 0, 0);
        gameType = EGameType.EGame;
    }

    /// <summary>
    /// Resumes play, shows the joystick again on phones and closes the pause panel.
    /// </summary>
    void ContinueBtn(GameObject obj)
    {
        if (Main.isPhone)
        {
            m_JoystickIsMove.SetActive(true);
        }
        Main.isSuspended = false;
        DownStop();
    }

    /// <summary>
    /// Closes the pause panel and then takes the same exit path as the settlement return button. It
    /// also clears isGame and stops the alarm sound.
    /// </summary>
    void StopReturnBtn(GameObject obj)
    {
        DownStop();
        ReturnBtn(null);
        Main.isGame = false;
        Main.audioControl.StopSound(AudioType.EAlarm);
    }

    /// <summary>
    /// type goes to PosCalculate with 1, 0 and the current index. The index it returns picks which
    /// of the two buttons the pointer sits on. During play the pointer does not move.
    /// </summary>
    public override void MovePointer(int type)
    {
        switch (gameType) 
        {
            case EGameType.EGame:
                break;
            case EGameType.ESuspended:
                stopNum = PosCalculate(1, type, 0, stopNum);
                CUIManage.Instance.pointer.position = suspendedBtnList [stopNum].transform.position;
                break;
            case EGameType.ESettlement:
                settlementNum = PosCalculate(1, type, 0, settlementNum);
                CUIManage.Instance.pointer.position = settlementList[settlementNum].transform.position;
                break;
        }
    }

    /// <summary>
    /// Triggers the button the pointer is on. During play the confirm input does nothing.
    /// </summary>
    public override void Determine()
    {
        switch (gameType) 
        {
            case EGameType.EGame:
                break;
            case EGameType.ESuspended:
                if (stopNum.Equals(0))
                {
                    ContinueBtn(null);
                }

                if (stopNum.Equals(1))
                {
                    StopReturnBtn(null);
                }

                break;
            case EGameType.ESettlement:
                if (settlementNum.Equals(0))
                {
                    ReturnBtn(null);
                }

                if (settlementNum.Equals(1))
                {
                    ReopenBtn(null);
                }
                break;
        }
    }

    /// <summary>
    /// During play it always opens the pause panel first. When Main.version is SyriDorVersion,
    /// every state also opens the start UI, calls its QuitBtn, sets UItype back to UIGame and puts
    /// the pointer canvas at sorting order 2. With any other version, pause resumes play and
    /// settlement returns to the start screen.
    /// </summary>
    public override void Return()
    {
        switch (gameType) 
        {
            case EGameType.EGame:
                OpenStopBtn(null);

                if (Main.version == TVVersion.SyriDorVersion)
                {
                    CUIManage.Instance.LoadOrOpenUI(EUIType.UIStart);
                    Main.uiStart.QuitBtn(null);
                    Main.UItype = EUIType.UIGame;
                    CUIManage.Instance.pointerCanvas.sortingOrder = 2;
                }
                break;
            case EGameType.ESuspended:
                if (Main.version == TVVersion.SyriDorVersion)
                {
                    CUIManage.Instance.LoadOrOpenUI(EUIType.UIStart);
                    Main.uiStart.QuitBtn(null);
                    Main.UItype = EUIType.UIGame;
                    CUIManage.Instance.pointerCanvas.sortingOrder = 2;
                }
                else
                {
                    ContinueBtn(null);
                }
                break;
            case EGameType.ESettlement:
                if (Main.version == TVVersion.SyriDorVersion)
                {
                    CUIManage.Instance.LoadOrOpenUI(EUIType.UIStart);
                    Main.uiStart.QuitBtn(null);
                    Main.UItype = EUIType.UIGame;
                    CUIManage.Instance.pointerCanvas.sortingOrder = 2;
                }
                else
                {
                    ReturnBtn(null);
                }
                break;
        }
    }

    public override void DownUI(EUIType type)
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls the base DownUI, shows this HUD and makes it Main.curOpenUI. Scene objects are loaded
    /// only when play is not suspended.
    /// </summary>
    public override void OpenUI(EUIType type)
    {
        base.DownUI(type);
        this.gameObject.SetActive(true);
        Main.curOpenUI = this;
		if (!Main.isSuspended) 
		{
            Main.scenarioManage.LoadAll();
        }
        
    }

    public override void RefreshCurrency()
    {

    }

    /// <summary>
    /// Rebuilds the match display when not suspended: bars, level, experience, missiles, combo, own
    /// ranking and the mini map. It then shows the joystick on phones and sets the joystick colour
    /// alpha back up after OpenSettlement zeroed it.
    /// </summary>
    public override void OpenPerform()
    {
        if (Main.isSuspended) 
        {
            return;
        }
        LoadHang();
        RefreshLv();
        RefreshExp();
        RefreshMissleCount();
        RefreshCombo();
        RefreshMyRanking();
        Main.uiSmallMap.LoadAllPlane();
        if (Main.isPhone)
        {
            m_JoystickIsMove.SetActive(true);
        }
        joystickManage.data.areaColor.a = 255;
        joystickManage.data.touchColor.a = 255;
    }
}

/// <summary>
/// 排行数据
/// </summary>
public class RankingData
{
    /// <summary>
    /// 名字面板对象
    /// </summary>
    public Text name;

    /// <summary>
    /// 积分面板
    /// </summary>
    public Text integral;

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="strName">名字</param>
    /// <param name="strIntegral">积分</param>
    public void RefreshShow(string strName, string strIntegral)
    {
        this.name.text = strName;
        this.integral.text = strIntegral;
    }
}

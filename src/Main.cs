/*
 * Boots the game and holds the hero's saved state, and bridges to an Android activity for ads and
 * purchases. Main.Start initializes ReadData, LocalDataManage and Hero in that order. It then
 * looks up scene objects by name and opens the start UI, while static fields on Main give other
 * code access to the managers and screens. Game code goes through MyAPI, which forwards to
 * AndroidAdmobAPI; that class calls Java methods by name and takes numeric-string callbacks that
 * credit diamonds or feed the mall UI. Hero keeps owned planes keyed by id with 1-based positions,
 * and every Currency change refreshes all UIs and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#region Object

/// <summary>
/// Singleton that survives scene loads. Every Java call is guarded by a platform check, so outside
/// Android these methods only log.
/// </summary>
public class AndroidAdmobAPI : MonoBehaviour {
    public static   AndroidJavaObject activity;
    public static string diamond = "Diamond";//钻石标签
    public static string plane = "Plane";//飞机标签
    public static AndroidAdmobAPI Instance { get; private set; }

    void Awake() {
        // Unity's bool conversion treats a destroyed object as false, so a later copy survives
        // only if the first one is gone; otherwise the duplicate's whole GameObject is removed at
        // once.
        if (Instance) {
            DestroyImmediate(gameObject);
        }
        else {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
    
    if(Application.platform == RuntimePlatform.Android) {
    // Caches the activity from UnityPlayer's static currentActivity field. Every string passed to
    // activity.Call below must name a method on that activity.
    AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     activity = jo.GetStatic<AndroidJavaObject>("currentActivity");
    }
}

    //显示横幅
    public void BannerToBottom() {
        Debug.Log("什么是Banner！！！");
        if (Application.platform == RuntimePlatform.Android) {
            activity.Call("showBannerToBottom");
        }
    }

    //插屏
    public void InterstitialToPlay() {
        Debug.Log("也有插屏！！！");
        if (Application.platform == RuntimePlatform.Android) {
            activity.Call("showInterstitialToPlay");
        }
    }

    //插视屏
    public void InterstitialToPlayVideo() {
        Debug.Log("也有插视屏！！！");
        if (Application.platform == RuntimePlatform.Android) {
            activity.Call("showInterstitialToVideo");
        }
    }

    //看视频奖励接口
    public void RewardAdToItem() {


    }

    //购买钻石
    public void BuyDiamond(int diamondInt) {
        Debug.Log("或许想要买钻石？？？");
        if (Application.platform == RuntimePlatform.Android) {
            // The amount is passed as the single int argument of the Java buyDiamond method.
            activity.Call("buyDiamond",diamondInt);
        }
    }

    //购买飞机
    public void BuyPhone(int planeNum) {
        Debug.Log("或许想要买飞机？？？");
        if (Application.platform == RuntimePlatform.Android) {
            activity.Call("buyPlane",planeNum);
        }
    }
    
    //获取钻石
    public void GetDiamond(string diamondInt) {
        // The value 4 is the amount ReoPenAndDiamond requests. It grants 80 diamonds directly and
        // calls ReopenBtn on the object named UIGame instead of going through the mall. int.Parse
        // throws on text that is not an integer.
        if (int.Parse(diamondInt)==4) {
            Hero.Instance.currency.AddCurrency(ECurrency.EDiamond, 80);
            GameObject.Find("UIGame").GetComponent<CUIGame>().ReopenBtn(null);
        }
        else {
            // Every other amount is parsed again and handed to the mall screen, which must already
            // be registered through Main.SetData(CUIMall).
            Main.uiMall.GetDiamond(int.Parse(diamondInt));
        }
    }

    //获取飞机
    public void GetPhone(string planeNum) {
        // Like GetDiamond, this needs Main.uiMall to be set and the argument to parse as an int.
        Main.uiMall.GetPhone(int.Parse(planeNum));
    }

    //退出app
    public void ExitAPP() {

    }

}

/// <summary>
/// Thin facade that game code calls. The banner, reward and exit methods are empty; the rest
/// forward to AndroidAdmobAPI.
/// </summary>
public class MyAPI : MonoBehaviour {
    public AndroidAdmobAPI androidAdmobApi;

    void Start() {
        // The field can be set in the Inspector. Otherwise the component is fetched from the
        // GameObject named MyAPI, the same object Main.Start searches for this class.
        if (androidAdmobApi == null)
        {
            androidAdmobApi = GameObject.Find("MyAPI").GetComponent<AndroidAdmobAPI>();
        }
    }

    /// <summary>
    /// Empty, so the ShowBanner call in Main.Start has no effect.
    /// </summary>
    public void ShowBanner() {
    }
    
    public void ShowInterstitial() {
        androidAdmobApi.InterstitialToPlay();
    }

    public void ShowInterstitialVideo() {
        androidAdmobApi.InterstitialToPlayVideo();
    }

    public void ShowReward() {
    }

    public void ExitAPP() {

    }

    //购买飞机
    public void BuyPlane(int planeNum) {
        androidAdmobApi.BuyPhone(planeNum);
    }

    //购买钻石
    public void BuyDiamond(int diamondNum) {
        androidAdmobApi.BuyDiamond(diamondNum);
    }
    /// <summary>
    /// Requests an amount of 4, the value AndroidAdmobAPI.GetDiamond treats as the reopen case when
    /// it comes back.
    /// </summary>
    public void ReoPenAndDiamond() {
        androidAdmobApi.BuyDiamond(4);
    }
}

/// <summary>
/// 主角数据
/// </summary>
public class Hero {
    #region 外部调用
    /// <summary>
    /// Eager singleton; the private constructor below keeps other code from creating more.
    /// </summary>
    public static readonly Hero Instance = new Hero();
    #endregion

    #region 成员变量
    public string name = "1";        //昵称
    public  int ID;//ID
    /// <summary>
    /// Counts the planes added so far and doubles as the last position handed out.
    /// </summary>
    public  int HavePlaneCount;//飞机数量
    public int oid;
    public bool isRocker; //是否是摇杆模式
    public  Currency currency = new Currency();//游戏货币
    /// <summary>
    /// Keyed by plane id. Positions run from 1 to HavePlaneCount in the order the planes were
    /// added.
    /// </summary>
    public Dictionary<int, PlandCurLv> havePlane = new Dictionary<int, PlandCurLv>(); //已拥有的飞机
    public PlandCurLv curPlandCurLv;     //当前飞机
    #endregion

    #region 私有化构造函数
    Hero() {
    }
    #endregion
    
    /// <summary>
    /// Main.Start calls this after ReadData and LocalDataManage are initialized. If no current
    /// plane is set by then, plane id 1 becomes the current one.
    /// </summary>
    public void Init() {
        if (curPlandCurLv==null) {
            LoadPlandCurLv();
        }
    }

    /// <summary>
    /// Adds plane 1, or reuses it if already owned, makes it current and saves the plane level
    /// data.
    /// </summary>
    public void LoadPlandCurLv() {
        PlandCurLv curPlan = AddPlandCurLv(1);
        curPlandCurLv = curPlan;
        LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_planeLvData);
    }
 
    /// <summary>
    /// 添加飞机
    /// </summary>
    public PlandCurLv AddPlandCurLv(int id) {
        // A duplicate id returns the existing entry before the count changes, so havePlane.Add
        // below never sees a repeated key.
        PlandCurLv getPlandCurLv = GetPlandCurLvData(id);
        if (getPlandCurLv!=null) {
            return getPlandCurLv;
        }
        PlandCurLv data = new PlandCurLv();
        data.data = ReadData.Instance.GetPosPlaneData(id);
        // Positions follow add order: the first new plane gets pos 1, the second pos 2, and so on.
        HavePlaneCount++;
        data.pos = HavePlaneCount;
        havePlane.Add(id, data);
        return data;
    }

    /// <summary>
    /// 获取飞机数据通过ID
    /// </summary>
    public PlandCurLv GetPlandCurLvData(int id) {
        PlandCurLv data;
        havePlane.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// 获取飞机数据POS
    /// </summary>
    public PlandCurLv GetPosPlandCurLvData(int pos) {
        // Linear scan over the owned planes; returns the first entry whose pos matches, or null
        // when none does.
        foreach (var value in havePlane)
        {
            if (value.Value.pos==pos)
            {
                return value.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 是否拥有了此飞机
    /// </summary>
    public  bool IsHavePlane(int id) {
        return havePlane.ContainsKey(id);
    }

    /// <summary>
    /// 获得上一个或下一个飞机的位置，起始位置1
    /// </summary>
    public int GetPlane(int type)
    {
        // Needs curPlandCurLv to be set. Any type other than 1 or 2 falls through and returns 1.
        int  pos = 1;
        int myPlanePos = curPlandCurLv.pos;
        if (HavePlaneCount.Equals(1))
        {
            return pos;
        }
        // Type 1 steps back and type 2 steps forward, wrapping around. With three planes, pos 1
        // and type 1 gives 3, pos 3 and type 2 gives 1, and pos 2 and type 1 gives 1.
        if (type.Equals(1))
        {
            if (myPlanePos.Equals(1))
            {
                pos = HavePlaneCount;
            }
            if (myPlanePos > 1)
            {
                pos = myPlanePos-1;
            }
         
        }
        if (type.Equals(2))
        {
            if (myPlanePos.Equals(HavePlaneCount))
            {
                pos = 1;
            }
            if (myPlanePos < HavePlaneCount)
            {
                pos = myPlanePos+1;
            }
        }
        return pos;
    }
}

/**
* 游戏货币
*/
public class Currency {
    /// <summary>
    /// Balances are only changed through AddCurrency and reduceCurrency, and each change refreshes
    /// every UI and saves.
    /// </summary>
    private int m_Gold;//游戏金币
    private int m_Diamond;//游戏钻石

    #region 公共方法
    public Currency() {

    }

    public int GetGold() {
        return m_Gold;
    }
    public int GetDiamond() {
        return m_Diamond;
    }
    /// <summary>
    /// An unrecognised type leaves both balances unchanged but still refreshes and saves.
    /// </summary>
    public void AddCurrency(ECurrency type, int count) {
        if (type.Equals(ECurrency.EGold)) {
            m_Gold += count;
        }
        if (type.Equals(ECurrency.EDiamond))
        {
            m_Diamond += count;
        }

            RefreshCurrency();
    }

    /// <summary>
    /// Subtracts without checking the balance. isHaveCurrency is the check available for that, so
    /// the two are meant to be used together.
    /// </summary>
    public void reduceCurrency(ECurrency type, int count) {
        if (type.Equals(ECurrency.EGold))
        {
            m_Gold -= count;
        }
        if (type.Equals(ECurrency.EDiamond))
        {
            m_Diamond -= count;
        }
        RefreshCurrency();
    }

    /// <summary>
    /// True only when the chosen balance is at least count; any other type returns false.
    /// </summary>
    public bool isHaveCurrency(ECurrency type, int count) {
        if (type.Equals(ECurrency.EGold) && m_Gold >= count) {
            return true;
        }
        if (type.Equals(ECurrency.EDiamond) && m_Diamond >= count)
        {
            return true;
        }
        return false;
    }   
    #endregion

    #region 内部方法
    /// <summary>
    /// Calls RefreshCurrency on every UI in CUIManage's library, then writes basis data, so each
    /// currency change also saves.
    /// </summary>
    private void RefreshCurrency() {
        foreach (var value in CUIManage.Instance.m_UILib) {
            value.Value.RefreshCurrency();
        }
            LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_basisData);
        }

    #endregion
}


/// <summary>
/// 主角飞机数据
/// </summary>
public class PlandCurLv {
    #region 成员变量
    /// <summary>
    /// Must be set before GetAttribute, GetNextAttribute, GetUpAttributeLv or GetStrAttributeLv are
    /// called. AddPlandCurLv fills it from ReadData.
    /// </summary>
    public PlaneData data;           //飞机配置数据
    public int pos;                  //位置序列
    public int planeid;              //飞机ID
    public int lifeLv;              //飞机生命值 
    public int speedLv;             //飞机移动速度
    public int turnLv;             //飞机回转速度
    public int bulletAttackLv;      //飞机无限子弹伤害
    public int missileAttackLv;     //飞机导弹伤害
    public int missileSpeedLv;     //飞机导弹飞行速度
    #endregion

    #region  公共方法
    /// <summary>
    /// Unknown attribute types read as level 0.
    /// </summary>
    public  int GetAttributeLv(EAttribute type) {
        switch (type) {
            case EAttribute.ELife:
                return lifeLv;
            case EAttribute.ESpeed:
                return speedLv;
            case EAttribute.ETurn:
                return turnLv;
            case EAttribute.EBulletAttack:
                return bulletAttackLv;
            case EAttribute.EMissileAttack:
                return missileAttackLv;
            case EAttribute.EMissileSpeed:
                return missileSpeedLv;
            default:
                return 0;
        }
    }
    public void SetAttribute(EAttribute type, int lv) {
        switch (type)
        {
            case EAttribute.ELife:
                lifeLv = lv;
                break;
            case EAttribute.ESpeed:
                speedLv = lv;
                break;
            case EAttribute.ETurn:
                turnLv = lv;
                break;
            case EAttribute.EBulletAttack:
                bulletAttackLv = lv;
                break;
            case EAttribute.EMissileAttack:
                missileAttackLv = lv;
                break;
            case EAttribute.EMissileSpeed:
                missileSpeedLv = lv;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Builds "planeId,life,speed,turn,bullet,missileAttack,missileSpeed;", so a fresh plane 1
    /// gives "1,0,0,0,0,0,0;". The id comes from data.planeId, not the planeid field.
    /// </summary>
    public  string GetStrAttributeLv() {
        string str=string.Empty;
        str += this.data.planeId+",";
        str += this.lifeLv + ",";
        str += this.speedLv + ",";
        str += this.turnLv + ",";
        str += this.bulletAttackLv + ",";
        str += this.missileAttackLv + ",";
        str += this.missileSpeedLv+";";
        return str;
    }


    public void AddAttribute(EAttribute type) {
        switch (type)
        {
            case EAttribute.ELife:
                lifeLv++;
                break;
            case EAttribute.ESpeed:
                speedLv++;
                break;
            case EAttribute.ETurn:
                turnLv++;
                break;
            case EAttribute.EBulletAttack:
                bulletAttackLv++;
                break;
            case EAttribute.EMissileAttack:
                missileAttackLv++;
                break;
            case EAttribute.EMissileSpeed:
                missileSpeedLv++;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each value is the base plus a step times the level. Life steps by 10, turn by 1 and the
    /// others by 2, so base life 100 at lifeLv 3 gives 130.
    /// </summary>
    public int GetAttribute(EAttribute type) {
        switch (type)
        {
                case EAttribute.ELife:
                return data.life+10*lifeLv;
                case EAttribute.ESpeed:
                return data.speed+2*speedLv;
                case EAttribute.ETurn:
                return data.turn+1*turnLv;
                case EAttribute.EBulletAttack:
                return data.bulletAttack+2*bulletAttackLv;
                case EAttribute.EMissileAttack:
                return data.missileAttack+2*missileAttackLv;
                case EAttribute.EMissileSpeed:
                return data.missileSpeed+2*missileSpeedLv;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Same formula at one level higher, which is what the next upgrade would give: base life 100
    /// at lifeLv 3 gives 140.
    /// </summary>
    public int GetNextAttribute(EAttribute type) {
        switch (type)
        {
            case EAttribute.ELife:
                return data.life + 10 * (lifeLv + 1);
            case EAttribute.ESpeed:
                return data.speed + 2*(speedLv + 1);
            case EAttribute.ETurn:
                return data.turn + 1 * (turnLv + 1);
            case EAttribute.EBulletAttack:
                return data.bulletAttack + 2 * (bulletAttackLv + 1);
            case EAttribute.EMissileAttack:
                return data.missileAttack + 2 * (missileAttackLv + 1);
            case EAttribute.EMissileSpeed:
                return data.missileSpeed + 2 * (missileSpeedLv + 1);
            default:
                return 0;
        }
    }
    /// <summary>
    /// Every attribute uses the same cost: gold1 plus the current level times gold2. With gold1
    /// 100, gold2 50 and level 2 the cost is 200.
    /// </summary>
    public int GetUpAttributeLv(EAttribute type) {
        switch (type)
        {
            case EAttribute.ELife:
                return data.gold1 + GetAttributeLv(type)* data.gold2;
            case EAttribute.ESpeed:
                return data.gold1 + GetAttributeLv(type) * data.gold2;
            case EAttribute.ETurn:
                return data.gold1 + GetAttributeLv(type) * data.gold2;
            case EAttribute.EBulletAttack:
                return data.gold1 + GetAttributeLv(type) * data.gold2;
            case EAttribute.EMissileAttack:
                return data.gold1 + GetAttributeLv(type) * data.gold2;
            case EAttribute.EMissileSpeed:
                return data.gold1 + GetAttributeLv(type) * data.gold2;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Level 20 or higher counts as at the limit. Unknown types read level 0, so they are never at
    /// the limit.
    /// </summary>
    public bool IsBeyondLimit(EAttribute type) {
        if (GetAttributeLv(type)<20)
        {
            return false;
        }
        return true;
    }

    #endregion
}
#endregion

/// <summary>
/// Static hub holding game flags, the registered managers and screens, and the startup sequence.
/// </summary>
public class Main : MonoBehaviour
{
#region 游戏设置

    /// <summary>
    /// 是否为手机
    /// </summary>
    static public bool isPhone = false;

    /// <summary>
    /// 是否为游戏状态
    /// </summary>
    static public bool isGame = false;

    /// <summary>
    /// 是否暂停
    /// </summary>
    static public bool isSuspended = false;

    /// <summary>
    /// TV版本
    /// </summary>
    static public TVVersion version = TVVersion.SyriDorVersion;

    /// <summary>
    /// 声音总开关
    /// </summary>
    static public bool isPlayVoice = true;

    /// <summary>
    /// 是否移动指针
    /// </summary>
    static public bool isMovePointer = false;

    #endregion

    #region 对象

    /// 场景管理
    static private ScenarioManage m_ScenarioManage;
    /// <summary>
    /// SetData is overloaded by parameter type, so each manager or screen is stored under the same
    /// method name. Each getter returns null until its matching SetData call.
    /// </summary>
    static public ScenarioManage scenarioManage { get { return m_ScenarioManage; } }
    static public void SetData(ScenarioManage data) { m_ScenarioManage = data; }


    /// 输入管理
    static private InputManage m_inputManage;
    static public InputManage inputManage { get { return m_inputManage; } }
    static public void SetData(InputManage data) { m_inputManage = data; }
    /// 游戏开始
    static private CUIStart m_uiStart;
    static public CUIStart uiStart { get { return m_uiStart; } }
    static public void SetData(CUIStart data) { m_uiStart = data; }
    /// 商城界面
    static private CUIMall m_uiMall;
    static public CUIMall uiMall { get { return m_uiMall; } }
    static public void SetData(CUIMall data) { m_uiMall = data; }
    /// 角色界面
    static private CUIRole m_uiRole;
    static public CUIRole uiRole { get { return m_uiRole; } }
    static public void SetData(CUIRole data) { m_uiRole = data; }

    /// 游戏界面
    static private CUIGame m_uiGame;
    static public CUIGame uiGame { get { return m_uiGame; } }
    static public void SetData(CUIGame data) { m_uiGame = data; }
    /// 游戏小地图
    static private CSmallMap m_SmallMap;
    static public CSmallMap uiSmallMap { get { return m_SmallMap; } }
    static public void SetData(CSmallMap data) { m_SmallMap = data; }
    /// 声音
    static private AudioControl m_audioControl;
    static public AudioControl audioControl { get { return m_audioControl; } }
    static public void SetData(AudioControl data) { m_audioControl = data; }
    //提示动画
    static Animator m_prompt;
    static Image m_promptPic;
    //当前打开的UI
    public static MainUI curOpenUI;
    //当前UI Type
    public static EUIType UItype;

    //镜头
    public static CameraMove cameraMove;

    //相机
    public static Camera camera;
    public static CPlayer mainPlayer;

    //mymapi
    public static MyAPI myApi;

    #endregion

    #region 序言
  
    /// <summary>
    /// Saves plane level data and basis data on quit; the pause handler below does the same.
    /// </summary>
    void OnApplicationQuit() {
        LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_planeLvData);
        LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_basisData);
    }

    void OnApplicationPause() {
            LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_planeLvData);
            LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_basisData);
      
    }
    /// <summary>
    /// ReadData has to load before Hero.Init, whose AddPlandCurLv reads plane config.
    /// LocalDataManage has to initialize before Hero.Init saves through it. Objects named Camera,
    /// prompt, MyAPI, skill, effect and drop must all exist in the scene.
    /// </summary>
    void Start () {
        // Set to true just before the check below, so the pointer is deactivated.
        isPhone = true;
        isMovePointer = false;
        ReadData.Instance.Init();
        LocalDataManage.Instance.Init();
        Hero.Instance.Init();
        gameObject.AddComponent<ScenarioManage>();
        cameraMove = GameObject.Find("Camera").GetComponent<CameraMove>();
        camera = GameObject.Find("Camera").GetComponent<Camera>();
        m_prompt= GameObject.Find("prompt").GetComponent<Animator>();
        m_promptPic= GameObject.Find("prompt").GetComponent<Image>();
        myApi = GameObject.Find("MyAPI").GetComponent<MyAPI>();
        // transform.Find only searches children, so Pointer must be a child of this object.
        CUIManage.Instance.pointer = transform.Find("Pointer");
        if (isPhone)
        {
            CUIManage.Instance.pointer.gameObject.SetActive(false);
        }
        else
        {
            CUIManage.Instance.pointer.gameObject.SetActive(true);
        }
        
      
        if (myApi!=null)
        {
            myApi.ShowBanner();
        }
        CUIManage.Instance.skillParent = GameObject.Find("skill").transform;
        CUIManage.Instance.skillEffect = GameObject.Find("effect").transform;
        CUIManage.Instance.drop = GameObject.Find("drop").transform;
        CUIManage.Instance.LoadOrOpenUI(EUIType.UIStart);
        // Canvas is read from the same Pointer child and given sorting order 2.
        CUIManage.Instance.pointerCanvas = CUIManage.Instance.pointer.GetComponent<Canvas>();
        CUIManage.Instance.pointerCanvas.sortingOrder = 2;
    }

    void Update () {

    }

    #endregion

    #region 方法
    /// <summary>
    /// Marks the game as running and unpaused and switches to the game UI. The pointer is parked at
    /// x 100000, off-screen, and the background sound is played with the arguments true and 0.4.
    /// </summary>
    public static void OnGame() {
        isGame = true;
        isSuspended = false;
        CUIManage.Instance.SwitchUI(EUIType.UIGame);
        CUIManage.Instance.pointer.transform.position = new Vector3(100000, 0, 0);
        audioControl.PlaySound(AudioType.EBack, Sound.Eback2, true,0.4f);
    }

    //提示动画
    public static void PlayPrompt(PrimptType type) {
        // Plays the MoveAnimation state and loads the sprite at "primpt/" plus the enum member's
        // name.
        m_prompt.Play("MoveAnimation");
        m_promptPic.sprite =CUIManage.Instance.GetPic("primpt/"+type.ToString());
    }
    #endregion


}

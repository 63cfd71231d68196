/*
 * Drives a Unity screen for choosing among the player's planes and spending gold to raise six
 * attributes of the currently selected plane. Input arrives either as button clicks or through the
 * MovePointer and Determine overrides, which move a shared pointer and confirm whatever it rests
 * on. The screen is in one of two modes, held in enumeration: selection mode over the two
 * plane-switch buttons and attribute mode over a grid of six upgrade buttons. Each upgrade handler
 * checks the level cap and the gold balance on Hero.Instance.curPlandCurLv, deducts the cost,
 * raises the attribute and redraws the cost and description texts. Start must run first, because
 * it caches the UI elements that every later method reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CUIRole : MainUI
{
    /// <summary>
    /// Text elements found once by FindObj; every refresh method writes into them, so they must be
    /// set before the first refresh.
    /// </summary>
    private Text upDescribe;
    private Text needGold;
    private Text haveGold;
    private Text diamond;
    private Text gold;
    private Image plane;

    /// <summary>
    /// Set true in Start; pointer moves in SelectMove and AttributeMove reposition the pointer only
    /// while it is true.
    /// </summary>
    private bool isFirst;

    /// <summary>
    /// Holds the up and down plane-switch buttons, in that order; selectNum indexes it.
    /// </summary>
    private List<Transform> listBtn = new List<Transform>();
    /// <summary>
    /// Holds the six attribute buttons in the order life, speed, turn, bullet attack, missile
    /// attack, missile speed; attributeNum indexes it, and AttributeDetermine maps the same indices
    /// 0 to 5 to those handlers.
    /// </summary>
    private List<Transform> listBtn1 = new List<Transform>();
    private int selectNum;
    private int attributeNum;

    /// <summary>
    /// Level labels parallel to listBtn1; both refresh methods cast an index into this list to
    /// EAttribute and back, so its order must follow the numbering of EAttribute.
    /// </summary>
    List<Text> listLv = new List<Text>();

    /// <summary>
    /// Starts in attribute mode, so the first MovePointer(0) from Start puts the pointer on the
    /// life button.
    /// </summary>
    ERole enumeration = ERole.EAttribute;

    // Use this for initialization
    void Start()
    {
        // Steps run in this order because MovePointer(0) reads listBtn1 and calls RefreshDetails,
        // which need both the buttons from FindBtn and the texts from FindObj.
        isFirst = true;
        FindObj();
        FindBtn();
        Main.SetData(this);
        MovePointer(0);
        RefreshCurrency();
        // Re-selects the plane stored as current, which also loads its sprite into the plane
        // image.
        SelectPlane(Hero.Instance.curPlandCurLv.pos);
        RefreshLv();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Paths are relative to this object's transform; a missing child makes Find return null and
    /// the following GetComponent call fail.
    /// </summary>
    private  void FindObj()
    {
        upDescribe = transform.Find("describe/upDescribe").GetComponent<Text>();
        needGold = transform.Find("describe/needGold").GetComponent<Text>();
        haveGold = transform.Find("describe/haveGold").GetComponent<Text>();
        diamond = transform.Find("diamond").GetComponent<Text>();
        gold = transform.Find("gold").GetComponent<Text>();
        plane = transform.Find("plane").GetComponent<Image>();
    }

    /// <summary>
    /// Each listener captures its own local button, so each click passes that button's GameObject;
    /// the handlers ignore the argument.
    /// </summary>
    private void FindBtn()
    {
        Button life = transform.Find("life").GetComponent<Button>();
        life.onClick.AddListener(delegate () { LifeBtn(life.gameObject); });
        listBtn1.Add(life.transform);

        Button speed = transform.Find("speed").GetComponent<Button>();
        speed.onClick.AddListener(delegate () { SpeedBtn(speed.gameObject); });
        listBtn1.Add(speed.transform);

        Button turn = transform.Find("turn").GetComponent<Button>();
        turn.onClick.AddListener(delegate () { Turn(turn.gameObject); });
        listBtn1.Add(turn.transform);

        Button bulletAttack = transform.Find("bulletAttack").GetComponent<Button>();
        bulletAttack.onClick.AddListener(delegate () { BulletAttack(bulletAttack.gameObject); });
        listBtn1.Add(bulletAttack.transform);

        Button missileAttack = transform.Find("missileAttack").GetComponent<Button>();
        missileAttack.onClick.AddListener(delegate () { MissileAttack(missileAttack.gameObject); });
        listBtn1.Add(missileAttack.transform);

        Button missileSpeed = transform.Find("missileSpeed").GetComponent<Button>();
        missileSpeed.onClick.AddListener(delegate () { MissileSpeed(missileSpeed.gameObject); });
        listBtn1.Add(missileSpeed.transform);

        Button up = transform.Find("up").GetComponent<Button>();
        up.onClick.AddListener(delegate () { UpBtn(up.gameObject); });
        listBtn.Add(up.transform);

        Button down = transform.Find("down").GetComponent<Button>();
        down.onClick.AddListener(delegate () { DownBtn(up.gameObject); });
        listBtn.Add(down.transform);


        Button returnBtn = transform.Find("returnBtn").GetComponent<Button>();
        returnBtn.onClick.AddListener(delegate () { ReturnUI(returnBtn.gameObject); });

        // Runs after all six attribute buttons have been added, so each level label lands at the
        // same index as its button.
        foreach (Transform a in listBtn1)
        {
            Text lv = a.transform.Find("lv").GetComponent<Text>();
            listLv.Add (lv);
        }
    }

    /// <summary>
    /// Redraws the detail panel for one attribute: current and next value joined into a sentence,
    /// the upgrade cost, the player's gold, and that attribute's level label. For example, a
    /// current value of 100 and a next value of 120 give the first prefix, 100, a comma, the second
    /// prefix, then 120.
    /// </summary>
    private void RefreshDetails(EAttribute type)
    {
        int att = Hero.Instance.curPlandCurLv.GetAttribute(type);
        int nextAtt = Hero.Instance.curPlandCurLv.GetNextAttribute(type);
        string str1;
        string str2;
        GetStr(type, out str1, out str2);
        upDescribe.text = str1 + att + "," + str2 + nextAtt;
        int needGoldCount = Hero.Instance.curPlandCurLv.GetUpAttributeLv(type);
        int haveGoldCount = Hero.Instance.currency.GetGold();
        needGold.text = needGoldCount.ToString();
        haveGold.text = haveGoldCount.ToString();

        // Only the label of the given attribute is updated here; RefreshLv updates all six.
        listLv[(int)type].text = Hero.Instance.curPlandCurLv.GetAttributeLv(type).ToString();     
    }

    private void RefreshLv()
    {
        // Walks every label and reads the matching attribute level of the current plane, which is
        // needed after switching planes.
        for (int i = 0; i < listLv.Count; i++)
        {
            listLv[i].text = Hero.Instance.curPlandCurLv.GetAttributeLv((EAttribute)i).ToString();
        }
    }

    /// <summary>
    /// Returns the two text prefixes for an attribute; a type matching none of the checks leaves
    /// both as empty strings.
    /// </summary>
    private void GetStr(EAttribute type, out string str1, out string str2)
    {
        str1 = string.Empty;
        str2 = string.Empty;
        if (type.Equals(EAttribute.ELife))
        {
            str1 = "当前飞机生命为";
            str2 = "下级为";
        }
        if (type.Equals(EAttribute.ESpeed))
        {
            str1 = "当前飞机速度为";
            str2 = "下级为";
        }
        if (type.Equals(EAttribute.ETurn))
        {
            str1 = "当前飞机转向为";
            str2 = "下级为";
        }
        if (type.Equals(EAttribute.EBulletAttack))
        {
            str1 = "当前飞机子弹攻击为";
            str2 = "下级为";
        }
        if (type.Equals(EAttribute.EMissileAttack))
        {
            str1 = "当前飞机导弹攻击为";
            str2 = "下级为";
        }
        if (type.Equals(EAttribute.EMissileSpeed))
        {
            str1 = "当前飞机导弹速度为";
            str2 = "下级为";
        }
    }

    /// <summary>
    /// With a single owned plane there is nothing to switch to, so it plays the failure sound and
    /// keeps the current plane.
    /// </summary>
    private void UpBtn(GameObject obj)
    {
        if (Hero.Instance.HavePlaneCount.Equals(1))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            return;
        }
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        // GetPlane receives 1 here and 2 in DownBtn, and its returned position is passed to
        // SelectPlane.
        int pos = Hero.Instance.GetPlane(1);
        SelectPlane(pos);
        RefreshLv();
        // The start screen redraws its plane display so it matches the new selection.
        Main.uiStart.RefreshPlaneShow();
    }
    private void DownBtn(GameObject obj)
    {
        if (Hero.Instance.HavePlaneCount.Equals(1))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            return;
        }
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        int pos = Hero.Instance.GetPlane(2);
        SelectPlane(pos);
        RefreshLv();
        Main.uiStart.RefreshPlaneShow();
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
    }
    /// <summary>
    /// A position with no plane data returns early, leaving the current plane, the saved data and
    /// the image unchanged.
    /// </summary>
    private void SelectPlane(int pos)
    {
        PlandCurLv plandCurLv = Hero.Instance.GetPosPlandCurLvData(pos);
        if (plandCurLv == null)
        {
            return;
        }
        Hero.Instance.curPlandCurLv = plandCurLv;
        // Saves the basis data right after the current plane changes, so the choice is stored.
        LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_basisData);
        plane.sprite = CUIManage.Instance.GetPic(plandCurLv.data.pic);
    }
    /// <summary>
    /// All six upgrade handlers follow the same steps: an attribute at its limit returns with no
    /// sound or prompt; otherwise the cost is read, and with enough gold it is deducted, the
    /// attribute is raised and the panel redrawn, while too little gold gives the failure sound and
    /// prompt.
    /// </summary>
    private void LifeBtn(GameObject obj)
    {
        EAttribute type = EAttribute.ELife;
        if (Hero.Instance.curPlandCurLv.IsBeyondLimit(type))
        {
            return;
        }
        // The cost is read before the check and deduction, so the amount checked is the same
        // amount removed.
        int needGoldCount = Hero.Instance.curPlandCurLv.GetUpAttributeLv(type);
        if (Hero.Instance.currency.isHaveCurrency(ECurrency.EGold, needGoldCount))
        {
            Hero.Instance.currency.reduceCurrency(ECurrency.EGold, needGoldCount);
            // The raise comes before RefreshDetails so that the panel shows the new level, value
            // and cost.
            Hero.Instance.curPlandCurLv.AddAttribute(type);
            RefreshDetails(type);
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
            Main.PlayPrompt(PrimptType.UpgradeSuccessful);
        }
        else
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            Main.PlayPrompt(PrimptType.UpgradeFailure);
        }
    }
    /// <summary>
    /// Same steps as LifeBtn, with the sound and prompt played before the gold is deducted.
    /// </summary>
    private void SpeedBtn(GameObject obj)
    {
        EAttribute type = EAttribute.ESpeed;
        if (Hero.Instance.curPlandCurLv.IsBeyondLimit(type))
        {
            return;
        }
        int needGoldCount = Hero.Instance.curPlandCurLv.GetUpAttributeLv(type);
        if (Hero.Instance.currency.isHaveCurrency(ECurrency.EGold, needGoldCount))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
            Main.PlayPrompt(PrimptType.UpgradeSuccessful);
            Hero.Instance.currency.reduceCurrency(ECurrency.EGold, needGoldCount);
            Hero.Instance.curPlandCurLv.AddAttribute(type);
            RefreshDetails(type);
        }
        else
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            Main.PlayPrompt(PrimptType.UpgradeFailure);
        }
    }
    /// <summary>
    /// Same steps as LifeBtn for the turn attribute.
    /// </summary>
    private void Turn(GameObject obj)
    {
        EAttribute type = EAttribute.ETurn;
        if (Hero.Instance.curPlandCurLv.IsBeyondLimit(type))
        {
            return;
        }
        int needGoldCount = Hero.Instance.curPlandCurLv.GetUpAttributeLv(type);
        if (Hero.Instance.currency.isHaveCurrency(ECurrency.EGold, needGoldCount))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
            Main.PlayPrompt(PrimptType.UpgradeSuccessful);
            Hero.Instance.currency.reduceCurrency(ECurrency.EGold, needGoldCount);
            Hero.Instance.curPlandCurLv.AddAttribute(type);
            RefreshDetails(type);
        }
        else
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            Main.PlayPrompt(PrimptType.UpgradeFailure);
        }
    }
    /// <summary>
    /// Same steps as LifeBtn for bullet attack.
    /// </summary>
    private void BulletAttack(GameObject obj)
    {
        EAttribute type = EAttribute.EBulletAttack;
        if (Hero.Instance.curPlandCurLv.IsBeyondLimit(type))
        {
            return;
        }
        int needGoldCount = Hero.Instance.curPlandCurLv.GetUpAttributeLv(type);
        if (Hero.Instance.currency.isHaveCurrency(ECurrency.EGold, needGoldCount))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
            Main.PlayPrompt(PrimptType.UpgradeSuccessful);
            Hero.Instance.currency.reduceCurrency(ECurrency.EGold, needGoldCount);
            Hero.Instance.curPlandCurLv.AddAttribute(type);
            RefreshDetails(type);
        }
        else
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            Main.PlayPrompt(PrimptType.UpgradeFailure);
        }
    }
    /// <summary>
    /// Same steps as LifeBtn for missile attack.
    /// </summary>
    private void MissileAttack(GameObject obj)
    {
        EAttribute type = EAttribute.EMissileAttack;
        if (Hero.Instance.curPlandCurLv.IsBeyondLimit(type))
        {
            return;
        }
        int needGoldCount = Hero.Instance.curPlandCurLv.GetUpAttributeLv(type);
        if (Hero.Instance.currency.isHaveCurrency(ECurrency.EGold, needGoldCount))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
            Main.PlayPrompt(PrimptType.UpgradeSuccessful);
            Hero.Instance.currency.reduceCurrency(ECurrency.EGold, needGoldCount);
            Hero.Instance.curPlandCurLv.AddAttribute(type);
            RefreshDetails(type);
        }
        else
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            Main.PlayPrompt(PrimptType.UpgradeFailure);
        }
    }
    /// <summary>
    /// Same steps as LifeBtn for missile speed.
    /// </summary>
    private void MissileSpeed(GameObject obj)
    {
        EAttribute type = EAttribute.EMissileSpeed;
        if (Hero.Instance.curPlandCurLv.IsBeyondLimit(type))
        {
            return;
        }
        int needGoldCount = Hero.Instance.curPlandCurLv.GetUpAttributeLv(type);
        if (Hero.Instance.currency.isHaveCurrency(ECurrency.EGold, needGoldCount))
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuySuccessful);
            Main.PlayPrompt(PrimptType.UpgradeSuccessful);
            Hero.Instance.currency.reduceCurrency(ECurrency.EGold, needGoldCount);
            Hero.Instance.curPlandCurLv.AddAttribute(type);
            RefreshDetails(type);
        }
        else
        {
            Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.BuyFailure);
            Main.PlayPrompt(PrimptType.UpgradeFailure);
        }
    }

    /// <summary>
    /// Leaves for the start screen: the pointer pivot returns to its centre, both indices go back
    /// to 0, and the mode becomes selection, so the next MovePointer on this screen goes through
    /// SelectMove.
    /// </summary>
    private void ReturnUI(GameObject obj)
    {
        CUIManage.Instance.pointer.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        Main.audioControl.PlaySound(AudioType.EbtnSound, Sound.Ebtn);
        selectNum = 0;
        attributeNum =  0;
        enumeration = ERole.ESelect;
        CUIManage.Instance.SwitchUI(EUIType.UIStart);
        MainUI ui = CUIManage.Instance.GetCurActivation();
        // The pointer belongs to CUIManage and is shared between screens, so the newly active
        // screen places it with its own MovePointer(0).
        ui.MovePointer(0);
    }

    /// <summary>
    /// Passes a move code to the handler of the current mode; code 0 resets the position, and codes
    /// 1 to 4 move it.
    /// </summary>
    public override void MovePointer(int type)
    {
        switch (enumeration)
        {
            case ERole.ESelect:
                SelectMove(type);
                break;
            case ERole.EAttribute:
                AttributeMove(type);
                break;
        }
    }

    /// <summary>
    /// Selection mode anchors the pointer by its top-left corner, with pivot (0, 1), at the chosen
    /// switch button.
    /// </summary>
    private void SelectMove(int type)
    {
        CUIManage.Instance.pointer.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
        switch (type)
        {
            case 0:
                selectNum = 0;
                if (isFirst)
                {
                    CUIManage.Instance.pointer.position = listBtn[selectNum].position;
                }
                    break;
            // Code 2 leaves selection mode for attribute mode, always landing on index 0, the life
            // button, with the pivot set back to the centre.
            case 2:
                attributeNum = 0;
                enumeration = ERole.EAttribute;
                CUIManage.Instance.pointer.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                CUIManage.Instance.pointer.position = listBtn1[attributeNum].position;
                break;
            case 3:
                // PosCalculate1 receives an upper index of 1, matching the two entries in listBtn,
                // and its result becomes the new index.
                selectNum = PosCalculate1(1, type, 0, selectNum);
                CUIManage.Instance.pointer.position = listBtn[selectNum].position;
                break;
            case 4:
                selectNum = PosCalculate1(1, type, 0, selectNum);
                CUIManage.Instance.pointer.position = listBtn[selectNum].position;
                break;
        }
    }

    /// <summary>
    /// The six attribute indices form two groups, 0 to 2 and 3 to 5; codes 3 and 4 move between a
    /// slot and its partner three places away, for example index 4 goes to 1 under code 3 and index
    /// 1 goes to 4 under code 4.
    /// </summary>
    private void AttributeMove(int type)
    {
        CUIManage.Instance.pointer.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        switch (type)
        {
            case 0:
                attributeNum = 0;
                break;
            case 1:
                // From index 0 or 3, code 1 leaves attribute mode for selection mode and returns
                // before the pointer update at the end of this method.
                if (attributeNum == 0 || attributeNum == 3)
                {
                    enumeration = ERole.ESelect;
                    MovePointer(0);
                    return;
                }
                attributeNum = PosCalculate1(5, type, 0, attributeNum);
                CUIManage.Instance.pointer.position = listBtn1[attributeNum].position;
                break;
            case 2:
                // Code 2 steps through PosCalculate1 with an upper index of 5, matching the six
                // attribute buttons.
                attributeNum = PosCalculate1(5, type, 0, attributeNum);
                break;
            case 3:
                switch (attributeNum)
                {
                    // Indices 0 to 2 are already in the first group, so code 3 leaves them
                    // unchanged.
                    case 0:
                    case 1:
                    case 2:
                        break;
                    case 3:
                        attributeNum = 0;
                        break;
                    case 4:
                        attributeNum = 1;
                        break;
                    case 5:
                        attributeNum = 2;
                        break;
                }
                break;
            case 4:
                switch (attributeNum)
                {
                    case 0:
                        attributeNum = 3;
                        break;
                    case 1:
                        attributeNum = 4;
                        break;
                    case 2:
                        attributeNum = 5;
                        break;
                }
                break;
        }
        // The final pointer move and panel redraw cover every code that did not return early, so
        // the detail panel always describes the attribute under the pointer.
        if (isFirst)
        {
            CUIManage.Instance.pointer.position = listBtn1[attributeNum].position;
            RefreshDetails((EAttribute)attributeNum);
        }
    }

    /// <summary>
    /// Confirms the entry under the pointer, in the same way as a click on that button.
    /// </summary>
    public override void Determine()
    {
        switch (enumeration)
        {
            case ERole.ESelect:
                SelectDetermine();
                break;
            case ERole.EAttribute:
                AttributeDetermine();
                break;
        }
    }

    /// <summary>
    /// Index 0 is the up button and index 1 the down button, following the order of listBtn.
    /// </summary>
    private void SelectDetermine()
    {
        switch (selectNum)
        {
            case 0:
                UpBtn(null);
                break;
            case 1:
                DownBtn(null);
                break;
        }
    }

    private void AttributeDetermine()
    {
        switch (attributeNum)
        {
            case 0:
                LifeBtn(null);
                break;
            case 1:
                SpeedBtn(null);
                break;
            case 2:
                Turn(null);
                break;
            case 3:
                BulletAttack(null);
                break;
            case 4:
                MissileAttack(null);
                break;
            case 5:
                MissileSpeed(null);
                break;

        }
        // Saves the plane level data after whichever upgrade handler ran, including when the
        // upgrade was refused.
        LocalDataManage.Instance.AddOrSetData(LocalDataManage.Instance.m_planeLvData);
    }

    /// <summary>
    /// On SyriDorVersion, going back also loads or opens the start UI, runs its quit action, and
    /// raises the pointer canvas sorting order to 2.
    /// </summary>
    public override void Return()
    {
        // ReturnUI runs first, so the indices and mode are already reset before the steps for that
        // version.
        ReturnUI(null);
        if (Main.version == TVVersion.SyriDorVersion)
        {
            CUIManage.Instance.LoadOrOpenUI(EUIType.UIStart);
            Main.uiStart.QuitBtn(null);
            Main.UItype = EUIType.UIStart;
            CUIManage.Instance.pointerCanvas.sortingOrder = 2;
        }
    }

    /// <summary>
    /// Hides this screen's GameObject after the base class handling.
    /// </summary>
    public override void DownUI(EUIType type)
    {
        base.DownUI(type);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows this screen and records it in Main.curOpenUI as the open screen.
    /// </summary>
    public override void OpenUI(EUIType type)
    {
        base.DownUI(type);
        gameObject.SetActive(true);
        Main.curOpenUI = this;
    }

    /// <summary>
    /// Reads the diamond and gold balances again and writes both into the header texts; the upgrade
    /// handlers do not call this themselves.
    /// </summary>
    public override void RefreshCurrency()
    {
        int diamondCount = Hero.Instance.currency.GetDiamond();
        int goldCount = Hero.Instance.currency.GetGold();
        diamond.text = diamondCount.ToString();
        gold.text = goldCount.ToString();
    }

}

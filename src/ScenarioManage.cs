/*
 * Owns the match's players and pickups. It spawns the local plane and eleven random planes,
 * scatters experience orbs, power-up props and whirlpools, and gives each an id. Players live in
 * mapPlayer under ids from GetNewOID, and props live in mapDroprops under the running dropCount;
 * other code reads them back through GetPlayerData and GetDroprops. ClearAll empties both maps and
 * resets the counters, so the next LoadAll numbers everything from 1 again. LoadDropExp splits a
 * defeated player's experience into a private share tied to a target and a public share, spawning
 * orbs until each share is used up.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenarioManage : MonoBehaviour {

    /// <summary>
    /// Keyed by player id from GetNewOID; GetPlayerData returns null for an id that is not in it.
    /// </summary>
    public Dictionary<int, CPlayer> mapPlayer = new Dictionary<int, CPlayer>();
    /// <summary>
    /// Keyed by dropCount. Orbs spawned by LoadDropExp are never added here.
    /// </summary>
    public Dictionary<int, CDropProps> mapDroprops = new Dictionary<int, CDropProps>();

    /// <summary>
    /// Sequence number folded into each new player id; ClearAll resets it to 1.
    /// </summary>
    int count = 1;  //玩家OID
    /// <summary>
    /// The share still to be turned into orbs. Each call to PrivateExpCount or PublicExpCount
    /// lowers it, and LoadDropExp loops until it is zero or below.
    /// </summary>
    private int privateExpCount;
    private int publicExpCount;

    int dropCount = 1; //掉落物计数id

    /// <summary>
    /// Whirlpool objects keyed 1 to 5. ClearAll leaves this dictionary untouched, so LoadWhirlpool
    /// fills it only once.
    /// </summary>
    Dictionary<int, GameObject> dicWhirlpool = new Dictionary<int, GameObject>();

    public CPlayer GetPlayerData(int oid)
    {
        CPlayer val = null;
        mapPlayer.TryGetValue(oid, out val);
        return val;
    }

    public CDropProps GetDroprops(int oid)
    {
        CDropProps val = null;
        mapDroprops.TryGetValue(oid, out val);
        return val;
    }



    void Start()
    {        
        Main.SetData(this);
    }

    void Update () {
		
	}
    public void ClearAll()
    {
        foreach (var item in mapPlayer)
        {
            if (item.Value != null)
            {
                item.Value.Clear();
            }
        }
        mapPlayer.Clear();
        foreach (var item in mapDroprops)
        {
            if (item.Value != null)
            {
                item.Value.Clear();
            }
        }
        mapDroprops.Clear();
        // Kill records are cleared too, matching the AddDicKill call that LoadPlane makes for
        // every plane.
        KillManage.Instance.ClerData();
        // Resetting both counters restarts ids at 1, so the first plane loaded afterwards gets
        // planeId * 1000 + 1.
        count = 1;
        dropCount = 1;
    }

    public void LoadAll()
    {

        ReadData.Instance.ClerUseNameAdditionMainName(Hero.Instance.name);

        //加载玩家自己的飞机
        LoadPlane(Hero.Instance.curPlandCurLv.data.planeId, 1);

        //随机加载11 个飞机
        for (int i = 0; i < 11; i++)
        {
            // With int bounds, Random.Range excludes the upper bound, so the other planes' ids run
            // from 1 to 5. Type 2 marks these planes; type 1 marks the local one.
            int planeId = Random.Range(1, 6);
            LoadPlane(planeId, 2);
        }

        //经验
        LoadAllExp();
        //导弹
        LoadMissle();
        //分散追踪弹
        LoadScatteringMissle();
        //击光球
        LoadRay();
        //加载经验包
        LoadExpPackage();
        //加载生命包
        LoadHpPackage();
        //加载护盾
        LoadShield();
        //加载磁铁
        LoadMagnet();
        //加载漩涡
        LoadWhirlpool();
    }
    //加载飞机
    private void LoadPlane(int id, int type)
    {
        PlaneData data = ReadData.Instance.GetPosPlaneData(id);
        if (data == null)
        {
            Debug.LogError("加载飞机 id错误：" + id);
        }
        GameObject player = CUIManage.Instance.GetPreset("game/Plane");
        CPlayer playerData =player.AddComponent<CPlayer>();
        int oid = GetNewOID(id);
        PlandCurLv planeData = new PlandCurLv();        
        planeData.data = ReadData.Instance.GetPosPlaneData(id);
        string name = CUIManage.Instance.GetNewName();       
        // For the local plane, the new id goes to Hero and the object becomes Main.mainPlayer and
        // the camera target. It takes the hero's own level data and name in place of the fresh
        // PlandCurLv and generated name. pran/instructions is reset to local position (0, 8, 0)
        // with no rotation and becomes the plane's roateObj.
        if (type.Equals(1))//玩家自己的飞机
        {
            Hero.Instance.oid = oid;
            Main.cameraMove.obj = player;
            Main.mainPlayer = playerData;
            planeData = Hero.Instance.curPlandCurLv;
            GameObject pran = GameObject.Find("pran/instructions");
            Main.cameraMove.parentRocker = GameObject.Find("pran").transform;
            pran.transform.localPosition = new Vector3(0, 8.0f, 0);
            pran.transform.localRotation = Quaternion.identity;
            playerData.roateObj = pran.transform;
            name = Hero.Instance.name;
            GameObject tagPos = GameObject.Find("tagPos");
            playerData.tagPos = tagPos.transform;
        }
        // If the id is already present, its earlier entry stays, but the new plane is still
        // registered for kills and initialized.
        if (!mapPlayer.ContainsKey(oid))
        {
            mapPlayer.Add(oid, playerData);
        }
        KillManage.Instance.AddDicKill(oid);
        playerData.Init(oid, data, type, planeData, name);
    }

    private void LoadAllExp()
    {
        for (int i = 0; i < 200; i++)
        {
            // Types 1 to 3 choose the prefab exp/jingyan1 to jingyan3 and are also passed to Init.
            int type = Random.Range(1, 4);
            LoadExp(type);
        }
    }

    private void LoadExp(int type)
    {
        GameObject exp = CUIManage.Instance.GetPreset("exp/jingyan" + type);
        CDropProps cDrop = exp.GetComponent<CDropProps>();
        cDrop.Init(DropProps.EXP, 10f, type);
        // This is added without checking the slot, unlike the prop loaders below; Dictionary.Add
        // throws if the id is already taken.
        mapDroprops.Add(dropCount, cDrop);
        dropCount++;
        exp.transform.parent = CUIManage.Instance.drop;
    }

    public void LoadDropExp(int targetOid,int exp, Vector3 V3Pos, CPlayer target)
    {
        //U6=拾取的经验值／2
        //U6=私有拾取的经验值
        privateExpCount = exp / 2;
        //U7=公共拾取的经验值
        publicExpCount = exp / 2;
        // Integer halving drops an odd point: exp 101 gives 50 to each share. Each pass either
        // lowers a share by at least 10 or sets it to zero, so both loops end, and a share of 0
        // spawns nothing.
        while (privateExpCount > 0)
        {
            PrivateExpCount(V3Pos,target);
        }
        while (publicExpCount > 0)
        {
            PublicExpCount(V3Pos);
        }
    }

    //私有经验掉落
    private void PrivateExpCount(Vector3 pos, CPlayer target)
    {
        // Orb type and worth are paired: type 1 is worth 20, type 2 is worth 15 and type 3 is
        // worth 10. Remainders of exactly 20, 15 or 5 are settled as two type 3 orbs, one type 2
        // orb, or nothing. Trace for 50: a type 1 roll leaves 30, a type 3 roll leaves 20, and the
        // next pass ends with two type 3 orbs. A roll larger than the remainder, such as 20 taken
        // from 10, leaves a negative count, which also ends the loop.
        int rand = Random.Range(1, 4);
        int value = 0;
        switch (rand)
        {
            case 1:
                value = 20;
                break;
            case 2:
                value = 15;
                break;
            case 3:
                value = 10;
                break;
        }
        if (privateExpCount == 20)
        {
            LoadDropExpData(3, target, pos);
            LoadDropExpData(3, target, pos);
            privateExpCount = 0;
            return;
        }
        if (privateExpCount == 15)
        {
            LoadDropExpData(2, target, pos);
            privateExpCount = 0;
            return;
        }
        if (privateExpCount == 5)
        {
            privateExpCount = 0;
            return;
        }
        privateExpCount = privateExpCount - value;
        LoadDropExpData(rand, target, pos);
    }
    //公共经验掉落
    private void PublicExpCount(Vector3 pos)
    {
        // Same split as PrivateExpCount, but the orbs are spawned with no target.
        int rand = Random.Range(1, 4);
        int value = 0;
        switch (rand)
        {
            case 1:
                value = 20;
                break;
            case 2:
                value = 15;
                break;
            case 3:
                value = 10;
                break;
        }
        if (publicExpCount == 20)
        {
            LoadDropExpData(3, null, pos);
            LoadDropExpData(3, null, pos);
            publicExpCount = 0;
            return;
        }
        if (publicExpCount == 15)
        {
            publicExpCount = 0;
            LoadDropExpData(2, null, pos);
            return;
        }
        if (publicExpCount == 5)
        {
            publicExpCount = 0;
            return;
        }
        publicExpCount = publicExpCount - value;
        LoadDropExpData(rand, null, pos);
    }

    private void LoadDropExpData(int type,CPlayer targetData, Vector3 pos)
    {
        // Built like LoadExp's orbs but never entered in mapDroprops. DropInit receives the
        // target, which is null for public orbs, and the drop position.
        GameObject exp = CUIManage.Instance.GetPreset("exp/jingyan" + type);
        CDropProps cDrop = exp.GetComponent<CDropProps>();
        cDrop.Init(DropProps.EXP, 10f, type);
      
        exp.transform.parent = CUIManage.Instance.drop;

        cDrop.DropInit(targetData, pos);
    }

    private void LoadMissle()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject prop = CUIManage.Instance.GetPreset("drop/missle");
            CDropProps cDrop = prop.GetComponent<CDropProps>();
            cDrop.Init(DropProps.Missle, 15f, 0);
            // A prop is registered and moved under the drop root only if its id slot is free.
            // Otherwise it is still created and initialized but stays unregistered. The other prop
            // loaders below follow the same pattern with their own counts.
            if (null == GetDroprops(dropCount))
            {
                mapDroprops.Add(dropCount, cDrop);
                dropCount++;
                prop.transform.parent = CUIManage.Instance.drop;
            }
        }
    }

    private void LoadScatteringMissle()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject prop = CUIManage.Instance.GetPreset("drop/scatteringMissile");
            CDropProps cDrop = prop.GetComponent<CDropProps>();
            cDrop.Init(DropProps.ScatteringMissile, 15f, 0);
            if (null == GetDroprops(dropCount))
            {
                mapDroprops.Add(dropCount, cDrop);
                dropCount++;
                prop.transform.parent = CUIManage.Instance.drop;
            }
        }
    }

    private void LoadRay()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject prop = CUIManage.Instance.GetPreset("drop/ray");
            CDropProps cDrop = prop.GetComponent<CDropProps>();
            cDrop.Init(DropProps.RayBall, 15f, 0);
            if (null == GetDroprops(dropCount))
            {
                mapDroprops.Add(dropCount, cDrop);
                dropCount++;
                prop.transform.parent = CUIManage.Instance.drop;
            }
        }
    }

    private void LoadExpPackage()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject prop = CUIManage.Instance.GetPreset("drop/expPackage");
            CDropProps cDrop = prop.GetComponent<CDropProps>();
            cDrop.Init(DropProps.EXPPackage, 15f, 0);
            if (null == GetDroprops(dropCount))
            {
                mapDroprops.Add(dropCount, cDrop);
                dropCount++;
                prop.transform.parent = CUIManage.Instance.drop;
            }
        }
    }


    private void LoadHpPackage()
    {
        for (int i = 0; i < 13; i++)
        {
            GameObject prop = CUIManage.Instance.GetPreset("drop/hpPackage");
            CDropProps cDrop = prop.GetComponent<CDropProps>();
            cDrop.Init(DropProps.HPPackage, 15f, 0);
            if (null == GetDroprops(dropCount))
            {
                mapDroprops.Add(dropCount, cDrop);
                dropCount++;
                prop.transform.parent = CUIManage.Instance.drop;
            }
        }
    }

    private void LoadShield()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject prop = CUIManage.Instance.GetPreset("drop/shield");
            CDropProps cDrop = prop.GetComponent<CDropProps>();
            cDrop.Init(DropProps.Shield, 15f, 0);
            if (null == GetDroprops(dropCount))
            {
                mapDroprops.Add(dropCount, cDrop);
                dropCount++;
                prop.transform.parent = CUIManage.Instance.drop;
            }
        }
    }

    private void LoadMagnet()
    {
        for (int i = 0; i < 6; i++)
        {
            GameObject prop = CUIManage.Instance.GetPreset("drop/magnet");
            CDropProps cDrop = prop.GetComponent<CDropProps>();
            cDrop.Init(DropProps.Magnet, 15f, 0);
            if (null == GetDroprops(dropCount))
            {
                mapDroprops.Add(dropCount, cDrop);
                dropCount++;
                prop.transform.parent = CUIManage.Instance.drop;
            }
        }
    }

    private void LoadWhirlpool()
    {
        // Runs only while the dictionary is empty, so later LoadAll calls keep the first five
        // whirlpools.
        if(dicWhirlpool.Count.Equals(0))
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject whirlpool = CUIManage.Instance.GetPreset("effect/Xuanwo");
                CWhirlpool whirl = whirlpool.GetComponent<CWhirlpool>();
                dicWhirlpool.Add(i + 1, whirlpool);
                whirl.Init();
            }
        }
    }

    private int GetNewOID(int id)
    {
        // Puts the plane id in the thousands: plane 3 taking sequence number 4 gets 3004.
        int oid = id * 1000 + count;
        count++;
        return oid;
    }

    public Vector3 GetRandomPos(float z = 0)
    {
        // Keeps a 40-unit margin inside the bounds given by x1 and y1. The y bounds are written in
        // the reverse order to the x bounds.
        float x = Random.Range(-CUIManage.Instance.x1 + 40, CUIManage.Instance.x1 - 40);
        float y = Random.Range(CUIManage.Instance.y1 -40, -CUIManage.Instance.y1 +40);
        return new Vector3(x, y, z);
    }

    public Vector3 GetRotationAngle(Transform tran, Transform targetTran)
    {
        // Mathf.Rad2Deg turns radians into degrees. Atan only spans -90 to 90, so the sign of dx adds
        // or subtracts 90 to cover the full circle. The result turns the up axis toward
        // targetTran: a target straight right gives -90, and one straight above gives 0.
        float tranAngleZ = Mathf.Rad2Deg * Mathf.Atan((tran.position.y - targetTran.position.y) / (tran.position.x - targetTran.position.x));
        // When dx is exactly 0, the division gives an infinity, Atan returns ±90, and the else
        // branch turns that into 0 when the target is above or 180 when it is below.
        if ((tran.position.x - targetTran.position.x) < 0)
        {
            tranAngleZ = tranAngleZ - 90;
        }
        else
        {
            tranAngleZ = tranAngleZ + 90;
        }
        return new Vector3(0, 0, tranAngleZ);
    }
}

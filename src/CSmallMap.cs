/*
 * Keeps a minimap in step with the players. Start builds one marker for each entry in
 * Main.scenarioManage.mapPlayer. Each frame it copies every player's position and rotation onto
 * that player's marker and hides the markers of dead players. Markers are keyed by the player's
 * m_oid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CSmallMap : MonoBehaviour
{
    //storage CPlayer obj
    private Dictionary<int, SmallMapData> smallMap = new Dictionary<int, SmallMapData>();

    void Start()
    {
        Main.SetData(this);
        LoadAllPlane();
    }

    void Update()
    {
        SmallPlaneMove();
    }

    public void LoadAllPlane()
    {
        foreach (var item in Main.scenarioManage.mapPlayer)
        {
            LoadPlane(item.Value);
        }
    }

    private void LoadPlane(CPlayer playerdata)
    {
        SmallMapData temp = new SmallMapData();
        // GetPreset returns a fresh instance marked DontDestroyOnLoad, so the marker survives
        // scene loads until Clear destroys it.
        var smallPlane = CUIManage.Instance.GetPreset("game/smallPlane");//加载资源
        smallPlane.transform.parent = Main.uiGame.smallPlaneTra;
        smallPlane.transform.localPosition = Vector3.zero;
        smallPlane.transform.localScale = Vector3.one;
        temp.player = playerdata;
        temp.smallPlane = smallPlane.transform;

        //change pic
        var pic = smallPlane.transform.GetComponent<Image>();
        // Players with playerType 1 get the ui/Lv sprite; all others keep the prefab's sprite.
        if (playerdata.playerType.Equals(1))
        {
            pic.sprite = CUIManage.Instance.GetPic("ui/Lv");
        }
        
        // Add throws on a duplicate m_oid, for instance if LoadAllPlane runs again without Clear.
        smallMap.Add(playerdata.m_oid, temp);
    }

    private void SmallPlaneMove()
    {
        if (Main.isSuspended)
        {
            return;
        }
        foreach (var item in smallMap)
        {
            var pos = item.Value.player.obj.transform.position;
            float x = pos.x;
            // Only x is halved; y is used as it is. Example: a player at (10, 6) puts its marker
            // at local (5, 6, 0).
            x = x / 2f;
            item.Value.smallPlane.transform.localPosition = new Vector3(x, pos.y, 0);
            item.Value.smallPlane.transform.eulerAngles = item.Value.player.obj.transform.eulerAngles;
            if (item.Value.player.IsDeath())
            {
                item.Value.smallPlane.gameObject.SetActive(false);
            }
            else
            {
                item.Value.smallPlane.gameObject.SetActive(true);
            }

        }
    }

    public void Clear()
    {
        foreach (var item in smallMap)
        {
            Destroy(item.Value.smallPlane.gameObject);
        }
        smallMap.Clear();
    }
}

public class SmallMapData
{
    public CPlayer player;
    public Transform smallPlane;
}

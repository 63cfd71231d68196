/*
 * A single shared instance loads screens and sprites from Resources and caches them. LoadOrOpenUI
 * reopens a cached screen, or instantiates its prefab under the canvas that GetCanvas finds or
 * creates. It then registers the screen in m_UILib by its EUIType value, and the other screen
 * methods hide, switch or query those cached screens. GetPic caches sprite copies by path, while
 * GetPreset instantiates a new object on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CUIManage
{
    public Transform pointer;
    public Canvas pointerCanvas;
    public Transform skillParent;
    public Transform skillEffect;

    public Transform drop;
    private GameObject m_Canvas;
    private Canvas m_CanvasData;
    private GameObject m_pCanvasRes = null;

    //血条偏离量
    public float y1 = 143f;
    public float x1 = 255f;

    /// <summary>
    /// Holds one screen per EUIType value; on a duplicate key AddUI logs an error and keeps the
    /// first screen.
    /// </summary>
    public Dictionary<int, MainUI> m_UILib = new Dictionary<int, MainUI>();
    private Dictionary<string, Sprite> dicPic = new Dictionary<string, Sprite>();

    private CUIManage() { }
    public static readonly CUIManage Instance = new CUIManage();

    private void AddUI(MainUI obj,int key)
    {
        if (!m_UILib.ContainsKey(key))
        {
            m_UILib.Add(key, obj);
        }
        else
        {
            Debug.LogError("重复添加界面" + key);
        }
    }

    public GameObject LoadOrOpenUI(EUIType key)
    {
        // A cached screen gets both OpenUI and OpenPerform; a newly loaded screen gets only
        // OpenUI.
        if(m_UILib.ContainsKey((int)key))
        {
            //界面存在则直接显示
            MainUI  temp = m_UILib[(int)key];
            temp.OpenUI(key);
            temp.OpenPerform();
            return temp.gameObject;
        }

        GameObject res = (GameObject)Resources.Load("UI/" + key.ToString(), typeof(GameObject));
        if (res == null)
        {
            Debug.LogError("没有找到当前资源路径UI预制体UI/fish" + key.ToString());
            return null;
        }

        GameObject obj = GameObject.Instantiate(res, Vector3.zero, Quaternion.identity);
        obj.name = res.name;

        m_Canvas = GetCanvas();
        if(m_Canvas == null)
        {
            GameObject.Destroy(obj);
            return null;
        }
        obj.transform.SetParent(m_Canvas.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        RectTransform rt = obj.GetComponent<RectTransform>();
        rt.localPosition = Vector3.zero;
        // A zero sizeDelta makes the rect exactly the size its anchors define within the canvas.
        rt.sizeDelta = Vector2.zero;

  
        // Screens outlive scene loads, matching the cache in m_UILib that would otherwise hold
        // destroyed objects. Only a root object can be kept, so the canvas root holding the screen is.
        GameObject.DontDestroyOnLoad(obj.transform.root.gameObject);
        MainUI obj_temp = obj.GetComponent<MainUI>();
        obj_temp.OpenUI(key);
        AddUI(obj_temp, (int)key);
        return obj;
    }

    GameObject GetCanvas()
    {
        // A destroyed Unity object compares equal to null, so after a scene load destroys a found
        // canvas, the lookup by name runs again.
        if (m_Canvas == null)
        {
            m_pCanvasRes = GameObject.Find("Canvas");

            m_Canvas = m_pCanvasRes;
        }

        // Entered when no object named Canvas was found. A copy of the prefab is then created and
        // kept across scene loads.
        if (m_pCanvasRes == null)
        {
            m_pCanvasRes = (GameObject)Resources.Load("UI/Canvas", typeof(GameObject));
            if (m_pCanvasRes == null)
            {
                Debug.LogError("没有找到当前资源路径UI预制体UI/Canvas");
                return null;
            }
            m_Canvas = GameObject.Instantiate(m_pCanvasRes, Vector3.zero, Quaternion.identity);
            m_Canvas.name = m_pCanvasRes.name;
            GameObject.DontDestroyOnLoad(m_Canvas);
        }
        m_CanvasData = m_Canvas.GetComponent<Canvas>();
        return m_Canvas;
    }

    private void HiddenUI(EUIType key)
    {
        if (m_UILib.ContainsKey((int)key))
        {
            m_UILib[(int)key].GetComponent<MainUI>().DownUI(key);
        }
    }

    public MainUI GetCurActivation()
    {
        // Returns the first active screen in dictionary enumeration order, or null if none is
        // active.
        foreach (var item in m_UILib)
        {
            if(item.Value.gameObject.activeSelf)
            {
                return item.Value;
            }
        }
        return null;
    }

    public void AllHiddenUI()
    {
        foreach (var item in m_UILib)
        {
            item.Value.gameObject.SetActive(false);
        }
    }

    public void SwitchUI(EUIType key)
    {
        // Hides every cached screen by deactivating it directly, without DownUI, before opening
        // the requested one.
        AllHiddenUI();
        LoadOrOpenUI(key);
    }

    public Vector3 WorldToUIPoint(Transform worldGo)
    {
        Vector3 Hpos = Main.camera.WorldToScreenPoint(worldGo.position);
        // Drops the camera depth held in z, leaving pixel coordinates for the UI.
        Hpos = new Vector3(Hpos.x, Hpos.y, 0);
        return Hpos;
    }

    /// <summary>
    /// 获取玩家的新名字
    /// </summary>
    public string GetNewName()
    {
        return ReadData.Instance.GetNotUseName();
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    public Sprite GetPic(string path)
    {
        Sprite pSprite = GetDicPic(path);
        if (null == pSprite)
        {
            Sprite res = (Sprite)Resources.Load(path, typeof(Sprite));       
            if (res == null)
            {
                Debug.LogError("没有找到当前资源路径UI预制体" +path);
                return null;
            }

             // The cache holds a copy of the loaded sprite rather than the asset itself and keeps
             // it across scene loads; each path is copied once.
             pSprite = GameObject.Instantiate(res, Vector3.zero, Quaternion.identity);
            pSprite.name = res.name;
            GameObject.DontDestroyOnLoad(pSprite);
            dicPic.Add(path, pSprite);
        }
        return pSprite;
    }

    private Sprite GetDicPic(string path)
    {
        Sprite pSprite;
        dicPic.TryGetValue(path,out pSprite);
        return pSprite;
    }

    public GameObject GetPreset(string path)
    {
        GameObject _object;
        GameObject res = (GameObject)Resources.Load(path, typeof(GameObject));
        if (res == null)
        {
            Debug.LogError("没有找到当前资源路径UI预制体" + path);
            return null;
        }
        _object =GameObject.Instantiate(res);
        _object.name =  res.name;
        // Unlike GetPic, nothing is cached: each call returns a new object that survives scene
        // loads until the caller destroys it.
        GameObject.DontDestroyOnLoad(_object);
        return _object;
    }
}

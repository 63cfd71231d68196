// Stand-in for the Unity player (not part of the game): the typed commands that play a user's part.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    public const string Help = "frames N | key KEY | hold KEY | release KEY | click PATH | down PATH | up PATH | drag PATH X Y | show PATH | state | seed N | quit";

    /// <summary>Runs one command line and returns what it prints. Each action is followed by one frame.</summary>
    public static string Execute(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return string.Empty;
        }
        string result = string.Empty;
        switch (w[0])
        {
            case "frames":
                Runner.Frames(int.Parse(w[1]));
                return string.Empty;
            case "key":
                Input.Press(Key(w[1]));
                Runner.Frame();
                break;
            case "hold":
                Input.Hold(Key(w[1]));
                break;
            case "release":
                Input.Release(Key(w[1]));
                break;
            case "click":
            case "down":
            case "up":
            case "drag":
                result = Pointer(w);
                break;
            case "show":
                return Show(w[1]);
            case "state":
                return State();
            case "seed":
                UnityEngine.Random.InitState(int.Parse(w[1]));
                return string.Empty;
            case "quit":
                Application.isQuitting = true;
                return "quit";
            default:
                return "unknown command; " + Help;
        }
        Runner.Frame();
        return result;
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>An object under the canvas, e.g. "UIStart/startBtn".</summary>
    static GameObject Find(string path)
    {
        Transform t = GameObject.Find("Canvas").transform.Find(path);
        return t == null ? null : t.gameObject;
    }

    static string Pointer(string[] w)
    {
        GameObject go = Find(w[1]);
        if (go == null || !go.activeInHierarchy)
        {
            return "no active object at " + w[1];
        }
        PointerEventData data = new PointerEventData();
        if (w[0] == "drag")
        {
            data.position = new Vector2(float.Parse(w[2]), float.Parse(w[3]));
        }
        int handled = 0;
        // Calls the handlers on the named object only, with no raycast. Unity's input module
        // instead picks the object under the pointer and passes a click up to the nearest parent
        // that handles it.
        foreach (Component c in go.GetComponents<Component>())
        {
            if (w[0] == "click" && c is IPointerClickHandler click) { click.OnPointerClick(data); handled++; }
            if (w[0] == "down" && c is IPointerDownHandler down) { down.OnPointerDown(data); handled++; }
            if (w[0] == "up" && c is IPointerUpHandler up) { up.OnPointerUp(data); handled++; }
            if (w[0] == "drag" && c is IDragHandler drag) { drag.OnDrag(data); handled++; }
        }
        return handled == 0 ? "nothing at " + w[1] + " takes " + w[0] : string.Empty;
    }

    static string Show(string path)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            return path + ": not found";
        }
        StringBuilder sb = new StringBuilder(path + ": active=" + go.activeInHierarchy);
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        ArtWordManager digits = go.GetComponent<ArtWordManager>();
        Animator animator = go.GetComponent<Animator>();
        if (text != null) sb.Append(" text=\"" + text.text + "\"");
        if (image != null) sb.Append(" sprite=" + (image.sprite ? image.sprite.name : "none") + " fill=" + image.fillAmount.ToString("0.00"));
        if (digits != null) sb.Append(" digits=" + digits.text + " drawn=" + go.transform.childCount);
        if (animator != null) sb.Append(" animation=" + animator.lastState);
        return sb.ToString();
    }

    static string State()
    {
        StringBuilder sb = new StringBuilder();
        Currency currency = Hero.Instance.currency;
        sb.Append("screen=" + (Main.curOpenUI ? Main.curOpenUI.name : "none"));
        sb.Append(" gold=" + currency.GetGold() + " diamond=" + currency.GetDiamond());
        sb.Append(" planes=" + Hero.Instance.HavePlaneCount + " current=" + Hero.Instance.curPlandCurLv.GetStrAttributeLv());
        CPlayer p = Main.mainPlayer;
        if (Main.isGame && p)
        {
            KillData kd = KillManage.Instance.GetKillData(p.m_oid);
            sb.Append("\nplayer lv=" + p.statAttribute.GetLv() + " exp=" + p.statAttribute.GetCurExp() + "/" + p.statAttribute.GetMaxExp()
                + " hp=" + p.m_curHp + "/" + p.m_maxHp + " lives=" + p.m_life + " kills=" + kd.totalKillNum + " combo=" + kd.GetComboNum()
                + " score=" + p.statAttribute.GetIntegral() + " pos=" + p.obj.transform.position + " players=" + Main.scenarioManage.mapPlayer.Count);
        }
        sb.Append("\naudio");
        for (int i = 0; i < Main.audioControl.listSource.Count; i++)
        {
            AudioSource s = Main.audioControl.listSource[i];
            sb.Append(" " + (AudioType)i + "=" + (s.clip ? s.clip.name : "-") + (s.isPlaying ? "(playing)" : ""));
        }
        sb.Append("\nerrors=" + UnityEngine.Debug.errorCount);
        return sb.ToString();
    }
}

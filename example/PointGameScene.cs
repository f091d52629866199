// The start: does the engine's part for PointGameScene. It builds the scene's objects with the children the scripts
// look up, hands PointGameUI its two prefabs, runs frames at 60 a second and takes typed commands, one a line.
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class PointGameScene
{
    public const string GatePages = "PointGameUI/MainPanel/SV_GateSelected/Viewport/Content";
    private const string Help = "commands: click PATH, gate N, drag DX, send EVENT, net on|off, wait S, show [PATH]";
    private static readonly string[] Roots = { "PointGameUI", "TipCanvas", "NetErrorCanvas", "AudioMgr" };

    // The game's canvases that are not in this code (gate, leaderboard, guide): what is sent to them is printed
    static PointGameScene()
    {
        EventCenter.AddListener<int>(EventType.OpenPointGameCanvas, gate => Debug.Log("OpenPointGameCanvas " + gate));
        EventCenter.AddListener(EventType.OpenPHBCanvas, () => Debug.Log("OpenPHBCanvas"));
        EventCenter.AddListener<int, int>(EventType.SetPHBCanvas, (type, rank) => Debug.Log("SetPHBCanvas " + type + " " + rank));
        EventCenter.AddListener(EventType.GoToNextGuid, () => Debug.Log("GoToNextGuid"));
    }

    public static void Main()
    {
        object frameLock = new object();
        GameObject tip;
        lock (frameLock)
        {
            Build();
            tip = GameObject.Find("NetErrorCanvas/Img_Bg");
        }
        new Thread(() =>
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            bool tipShown = false;
            for (long frame = 1; ; frame++)
            {
                lock (frameLock)
                {
                    Host.Frame(1f / 60f);
                    if (tip != null && tip.activeSelf != tipShown)
                    {
                        tipShown = tip.activeSelf;
                        Console.WriteLine(tipShown ? "NetErrorCanvas: the network-error tip shows" : "NetErrorCanvas: the tip hides");
                    }
                }
                Thread.Sleep((int)Math.Max(0, frame * 1000 / 60 - clock.ElapsedMilliseconds));
            }
        }) { IsBackground = true }.Start();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            lock (frameLock)
            {
                try
                {
                    Command(line);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            Thread.Sleep(line.StartsWith("wait ") ? (int)(float.Parse(line.Substring(5), CultureInfo.InvariantCulture) * 1000) : 500);
        }
        lock (frameLock)
        {
            Host.Quit();
        }
    }

    // The scene's objects, as the scene file would make them; the prefabs wait under an inactive holder
    public static void Build()
    {
        GameObject ui = new GameObject("PointGameUI");
        Add(ui, "MainPanel/SV_GateSelected/Viewport/Content");
        for (int i = 0; i < 10; i++)
        {
            Add(ui, "MainPanel/SelectedPanelTip/Bg" + i + "/White").AddComponent<Image>();
        }
        for (int i = 1; i <= 6; i++)
        {
            string zj = "MainPanel/ZJList/Viewport/Content/Btn_ZJ" + i;
            Add(ui, zj).AddComponent<Button>();
            Add(ui, zj + "/Img_Flag").AddComponent<Image>();
            Add(ui, zj + "/Txt_PassTip").AddComponent<Text>();
        }
        foreach (string name in new[] { "Txt_ToalPassTip", "Txt_ZhangJieTip", "Txt_Title" })
        {
            Add(ui, "MainPanel/Img_Bg/Img_Title/" + name).AddComponent<Text>();
        }
        Add(ui, "MainPanel/Img_Bg/Img_Title/Img_Icon");
        Add(ui, "MainPanel/Btn_ReturnMain").AddComponent<Button>();
        Add(ui, "MainPanel/Btn_PHB").AddComponent<Button>();

        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject gateItem = Add(prefabs, "GateItem");
        Add(gateItem, "Img_Lock");
        Add(gateItem, "Img_Pass");
        Add(gateItem, "Txt_Index").AddComponent<Text>();
        gateItem.AddComponent<Button>();
        gateItem.AddComponent<Image>();
        gateItem.AddComponent<GateItem>();

        PointGameUI pointGameUI = ui.AddComponent<PointGameUI>();
        pointGameUI.gateListObj = Add(prefabs, "GateList");
        pointGameUI.gateItemObj = gateItem;

        GameObject tipCanvas = new GameObject("TipCanvas");
        Add(tipCanvas, "TipPanel/Btn_Back").AddComponent<Button>();
        Add(tipCanvas, "TipPanel").SetActive(false);
        tipCanvas.AddComponent<TipCanvas>();

        GameObject netErrorCanvas = new GameObject("NetErrorCanvas");
        Add(netErrorCanvas, "Img_Bg");
        netErrorCanvas.AddComponent<NetErrorCanvas>();

        GameObject audio = new GameObject("AudioMgr");
        audio.AddComponent<AudioSource>();
        AudioMgr audioMgr = audio.AddComponent<AudioMgr>();
        foreach (FieldInfo field in typeof(AudioMgr).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(audioMgr, new AudioClip { name = field.Name });
            }
        }

    }

    private static GameObject Add(GameObject root, string path)
    {
        Transform parent = root.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.parent = parent;
            }
            parent = child;
        }
        return parent.gameObject;
    }

    // One typed command; the frames that follow it are the caller's
    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "click":
                Press(GameObject.Find(arg));
                break;
            case "gate":
                Press(Gate(int.Parse(arg)));
                break;
            case "drag":
                Transform pages = GameObject.Find(GatePages).transform;
                float x = Math.Clamp(pages.localPosition.x + float.Parse(arg, CultureInfo.InvariantCulture), -(pages.childCount - 1) * 550f, 0f);
                pages.localPosition = new Vector3(x, pages.localPosition.y, pages.localPosition.z);
                Input.mouseUp = true;
                break;
            case "send":
                EventCenter.Broadcast(Enum.Parse<EventType>(arg));
                break;
            case "net":
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                foreach (string path in arg == null ? Roots : new[] { arg })
                {
                    GameObject obj = GameObject.Find(path);
                    if (obj != null)
                    {
                        Show(obj.transform, path);
                    }
                }
                break;
            case "wait":
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    public static GameObject Gate(int number) => GameObject.Find(GatePages).transform.GetChild((number - 1) / 24).GetChild((number - 1) % 24).gameObject;

    private static void Press(GameObject obj)
    {
        Button button = obj == null ? null : obj.GetComponent<Button>();
        if (button != null && obj.activeInHierarchy && button.interactable)
        {
            button.onClick.Invoke();
        }
        else
        {
            Console.WriteLine("nothing to press");
        }
    }

    // A line per active object: its path, text, colour and size, whether its button can be pressed
    private static void Show(Transform target, string path)
    {
        if (!target.gameObject.activeSelf)
        {
            return;
        }
        Text text = target.GetComponent<Text>();
        Image image = target.GetComponent<Image>();
        Button button = target.GetComponent<Button>();
        Console.WriteLine(path
            + (text == null ? "" : " \"" + text.text + "\" " + Format(text.color))
            + (image == null ? "" : " " + Format(image.color))
            + (button == null ? "" : button.interactable ? " [press]" : " [locked]")
            + (target.localScale.x == 1f ? "" : " scale " + target.localScale.x));
        for (int i = 0; i < target.childCount; i++)
        {
            Show(target.GetChild(i), path + "/" + target.GetChild(i).gameObject.name);
        }
    }

    private static string Format(Color color) => FormattableString.Invariant($"RGBA({color.r:0.##}, {color.g:0.##}, {color.b:0.##}, {color.a:0.##})");
}

/*
 * Drives the chapter and level selection screen: six chapters, each shown as 10 horizontally
 * scrolled pages of 24 gate items, 240 in all. Awake finds the UI by child path, wires the buttons
 * and subscribes to OpenPointUICanvas; Start builds every page and item, then selects the chapter
 * saved in lastSelectedZJ. Selecting a chapter stores it in PointGameDataMgr (curZJIndex 1-based,
 * lastSelectedZJ 0-based and in PlayerPrefs), recolors the title and items, resets the scroll to
 * page 0 and sets each item's lock state from passGateIndex. EnterGate hides the panel and
 * ShowCanvas brings it back.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PointGameUI : MonoBehaviour
{
    private GameObject mainPanel;

    private Button btn_returnMainScenes;
    private Button btn_phb;

    private RectTransform rect_returnMainScenes;
    private RectTransform rect_phb;

    /// <summary>
    /// Pages per chapter and items per page; gateItems holds 10 × 24 = 240, and the pass text
    /// assumes 240 per chapter.
    /// </summary>
    private const int PageCount = 10;
    private const int OnePageItemCount = 24;
    /// <summary>
    /// Width of one page in the scroll content, used both to find the current page and to snap to
    /// it.
    /// </summary>
    private const float ContentSize = 550f;
    private GateItem[] gateItems = new GateItem[240];
    private Image[] whiteTips = new Image[PageCount];

    [HideInInspector]
    public GameObject gateListObj;
    [HideInInspector]
    public GameObject gateItemObj;

    private Transform parent;
    private Vector3 parent_FirstPos;

    private int selectPageIndex = 0;

    /// <summary>
    /// Six entries per chapter array, indexed by 0-based chapter; color_zj and str_zj must keep the
    /// same length.
    /// </summary>
    private Button[] btn_zjSelected = new Button[6];
    private RectTransform[] rect_zjSelected = new RectTransform[6];
    private Image[] img_zjSelected = new Image[6];
    private Text[] txt_zjPassTip = new Text[6];
    private Text txt_totalPassTip;

    private Color[] color_zj = new Color[6] { new Color(0f, 0.4f, 0.6f), new Color(0.65f, 0f, 0f), new Color(0f, 0.65f, 0f), new Color(0.65f, 0f, 0.65f), new Color(1f, 0.5f, 0f), new Color(0.5f, 0.5f, 0.5f) };
    private string[] str_zj = new string[6] { "第一章", "第二章", "第三章", "第四章", "第五章", "第六章" };

    private Text txt_zjTitle;
    private RectTransform rect_zjTitle;
    private const float ZJEffectTime = 0.5f;
    List<Tween> tweens = new List<Tween>();

    private RectTransform rect_viewport;
    private RectTransform rect_zjList;
    /// <summary>
    /// Resting y positions captured in Awake; the entrance effects offset these objects and tween
    /// them back to here.
    /// </summary>
    private float rect_zjList_y;

    private float txt_zjTitle_y;

    private RectTransform rect_mainTitle;
    private RectTransform rect_mainIcon;

    private Coroutine bannerCor;
    private void Awake()
    {
        mainPanel = transform.Find("MainPanel").gameObject;

        //ReturnMainBtn
        btn_returnMainScenes = transform.Find("MainPanel/Btn_ReturnMain").GetComponent<Button>();
        btn_returnMainScenes.onClick.AddListener(OnReturnMainSceneClick);
        rect_returnMainScenes = transform.Find("MainPanel/Btn_ReturnMain").GetComponent<RectTransform>();


        //PHBBtn
        btn_phb = transform.Find("MainPanel/Btn_PHB").GetComponent<Button>();
        btn_phb.onClick.AddListener(OnPHBClick);
        rect_phb = transform.Find("MainPanel/Btn_PHB").GetComponent<RectTransform>();


        EventCenter.AddListener(EventType.OpenPointUICanvas, ShowCanvas);

        //章节选择
        //PageTip

        parent = transform.Find("MainPanel/SV_GateSelected/Viewport/Content");
        parent_FirstPos = parent.transform.localPosition;
        for (int i = 0; i < PageCount; i++)
        {
            whiteTips[i] = transform.Find("MainPanel/SelectedPanelTip/Bg" + i + "/White").GetComponent<Image>();
        }

        for (int i = 0; i < 6; i++)
        {
            // Copy of the loop variable so each listener keeps its own chapter index instead of
            // sharing i.
            int zjIndex = i;
            btn_zjSelected[i] = transform.Find("MainPanel/ZJList/Viewport/Content/Btn_ZJ" + (i + 1)).GetComponent<Button>();
            btn_zjSelected[i].onClick.AddListener(() => { OnZJSelectClick(zjIndex); });
            rect_zjSelected[i] = btn_zjSelected[i].gameObject.GetComponent<RectTransform>();
            img_zjSelected[i] = transform.Find("MainPanel/ZJList/Viewport/Content/Btn_ZJ" + (i + 1) + "/Img_Flag").GetComponent<Image>();
            txt_zjPassTip[i] = transform.Find("MainPanel/ZJList/Viewport/Content/Btn_ZJ" + (i + 1) + "/Txt_PassTip").GetComponent<Text>();
        }
        txt_totalPassTip = transform.Find("MainPanel/Img_Bg/Img_Title/Txt_ToalPassTip").GetComponent<Text>();
        txt_zjTitle = transform.Find("MainPanel/Img_Bg/Img_Title/Txt_ZhangJieTip").GetComponent<Text>();
        rect_zjTitle = txt_zjTitle.gameObject.GetComponent<RectTransform>();

        txt_zjTitle_y = rect_zjTitle.position.y;

        rect_viewport = transform.Find("MainPanel/SV_GateSelected/Viewport").GetComponent<RectTransform>();
        rect_zjList = transform.Find("MainPanel/ZJList/Viewport/Content").GetComponent<RectTransform>();
        rect_zjList_y = rect_zjList.position.y;
        rect_mainTitle = transform.Find("MainPanel/Img_Bg/Img_Title/Txt_Title").GetComponent<RectTransform>();
        rect_mainIcon = transform.Find("MainPanel/Img_Bg/Img_Title/Img_Icon").GetComponent<RectTransform>();
        SetSelectedTip();
    }

    private void OnDestroy()
    {
        if(bannerCor!=null)
        {
            StopCoroutine(bannerCor);
        }
        EventCenter.RemoveListener(EventType.OpenPointUICanvas, ShowCanvas);
    }

    private void Start()
    {
        //InitGateUIObj
        for (int i = 0; i < PageCount; i++)
        {
            GameObject obj = Instantiate(gateListObj, parent);
            for (int j = 0; j < OnePageItemCount; j++)
            {
                GameObject item = Instantiate(gateItemObj, obj.transform);
                // Flat index i * 24 + j, and the item gets that plus one as its gate number, e.g.
                // page 1, slot 3 gives index 27 and gate 28.
                gateItems[i * OnePageItemCount + j] = item.GetComponent<GateItem>();
                gateItems[i * OnePageItemCount + j].InitItem(i * OnePageItemCount + j + 1, this);
            }
        }

        PlayReturnButtonEffect();
        // Must follow item creation because SetGateButtonType updates all 240 items.
        OnZJSelectClick(PointGameDataMgr.Instance.lastSelectedZJ);
        SetTitleEffect();
        SetZJPassText();

        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressFullScreenVideoAd();
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressBannerAd();
    }

    private void Update()
    {
        // Nearest page from the content offset, e.g. x = -800 gives 1.45, rounded to 1, and x =
        // -900 gives 1.64, rounded to 2. It is not clamped, so the whiteTips lookup relies on the
        // content staying within its 10 pages.
        selectPageIndex = Mathf.RoundToInt(parent.transform.localPosition.x / -ContentSize);
        // Any left-button release, anywhere on screen, snaps the content to that page over 0.2 s
        // and updates the indicator.
        if (Input.GetMouseButtonUp(0))
        {
            parent.transform.DOLocalMoveX(selectPageIndex * -ContentSize, 0.2f);
            SetSelectedTip();
        }
    }

    /// <summary>
    /// 玩家点击要进入的关卡
    /// </summary>
    public void EnterGate(int index)
    {
        mainPanel.SetActive(false);
        EventCenter.Broadcast(EventType.OpenPointGameCanvas, index);
    }

    private void OnReturnMainSceneClick()
    {
        UnitySingleton<AudioMgr>.Instance.PlayAudio(AudioType.NormalButtonClick);
        UnitySingleton<ScenesMgr>.Instance.LoadGame(GameType.MainScene);
    }

    private void ShowCanvas()
    {
        mainPanel.SetActive(true);
        PlayReturnButtonEffect();
        SetTitleEffect();
        SetZJPassText();
        // curZJIndex is 1-based, so subtracting one reselects the same chapter.
        OnZJSelectClick(PointGameDataMgr.Instance.curZJIndex - 1);
    }

    private void SetSelectedTip()
    {
        for (int i = 0; i < PageCount; i++)
        {
            whiteTips[i].gameObject.SetActive(false);
        }
        whiteTips[selectPageIndex].gameObject.SetActive(true);
    }

    private void PlayReturnButtonEffect()
    {
        // Reads the resting x before jumping to world x 0, then slides to 20 past it and back,
        // 0.25 s each way.
        float origin_X = rect_returnMainScenes.position.x;
        rect_returnMainScenes.position = new Vector3(0f, rect_returnMainScenes.position.y, 0f);
        rect_returnMainScenes.DOMoveX(origin_X + 20f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            rect_returnMainScenes.DOMoveX(origin_X, 0.25f).SetEase(Ease.Linear);
        });
    }

    private void OnZJSelectClick(int zjIndex)
    {
        PointGameDataMgr.Instance.curZJIndex = zjIndex + 1;
        SetZJButtonEffect(zjIndex);
        txt_zjTitle.text = str_zj[zjIndex];
        // Color is set before ZJEffectPlay, whose fade rewrites only the alpha, so the chapter's
        // RGB is kept.
        txt_zjTitle.color = color_zj[zjIndex];
        EventCenter.Broadcast(EventType.ChangeGateItemColor, color_zj[zjIndex]);
        // Every chapter selection starts on page 0 with the content back at its Awake position.
        selectPageIndex = 0;
        SetSelectedTip();
        parent.transform.localPosition = parent_FirstPos;
        ZJEffectPlay();
        SetGateButtonType(zjIndex);

        PointGameDataMgr.Instance.lastSelectedZJ = zjIndex;
        PlayerPrefs.SetInt("LastSelectedZJ", zjIndex);

        EventCenter.Broadcast(EventType.GoToNextGuid);
 
    }

    //根据章节的通关进度设置每个关卡的状态
    private void SetGateButtonType(int zjIndex)
    {
        PointGame24.GateMsg type;
        for (int i = 0; i < OnePageItemCount * PageCount; i++)
        {
            // passGateIndex holds the 1-based number of the next gate to play: with 5, items 0 to
            // 3 are Pass, item 4 is UnLockAndUnPass and items 5 to 239 are Lock; with 241 every
            // item is Pass.
            if (i < PointGameDataMgr.Instance.passGateIndex[zjIndex]-1)
            {
                type = PointGame24.GateMsg.Pass;
            }
            else if (i == PointGameDataMgr.Instance.passGateIndex[zjIndex] - 1)
            {
                type = PointGame24.GateMsg.UnLockAndUnPass;
            }
            else
            {
                type = PointGame24.GateMsg.Lock;
            }
            gateItems[i].SetItemType(type);
        }
    }

    /// <summary>
    /// 设置关卡的总通关数量
    /// </summary>
    private void SetZJPassText()
    {
        int total = 0;
        for (int i = 0; i < 6; i++)
        {
            // Gates passed is passGateIndex minus one; the totals use fixed denominators of 240
            // per chapter and 1440 for all six.
            int pass = PointGameDataMgr.Instance.passGateIndex[i] - 1;
            txt_zjPassTip[i].text = pass + "/240";
            total += pass;
        }
        txt_totalPassTip.text = total + "/1440";
    }

    /// <summary>
    /// 每次选中一个章节，给相应的章节button增加一个箭头
    /// </summary>
    private void SetZJButtonEffect(int btnIndex)
    {
        // Every button is reset to normal scale with its flag hidden, then only the selected one
        // is enlarged and flagged.
        for (int i = 0; i < 6; i++)
        {
            rect_zjSelected[i].localScale = Vector3.one;
            img_zjSelected[i].gameObject.SetActive(false);
        }

        rect_zjSelected[btnIndex].localScale = new Vector3(1.15f, 1.15f, 1f);
        img_zjSelected[btnIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// 播放出现的特效
    /// </summary>
    private void ZJEffectPlay()
    {
        ZJEffectStop();
        // The title drops from 50 units above back to its stored y while fading in, and the gate
        // viewport slides from local x -95 to -235, all over 0.5 s.
        tweens.Add(rect_zjTitle.DOMoveY(txt_zjTitle_y, ZJEffectTime));
        float alpha = 0f;

        // alpha is a captured local driven by DOTween; OnUpdate copies it into the text color each
        // frame.
        tweens.Add(DOTween.To(() => alpha, x => alpha = x, 1f, ZJEffectTime).SetEase(Ease.Linear).OnUpdate(() => { txt_zjTitle.color = new Color(txt_zjTitle.color.r, txt_zjTitle.color.g, txt_zjTitle.color.b, alpha); }));

        tweens.Add(rect_viewport.DOLocalMoveX(-235f, ZJEffectTime));
    }

    /// <summary>
    /// 重置特效的初始状态并停止正在播放的动画
    /// </summary>
    private void ZJEffectStop()
    {
        // Offsets from the current position, so a title stopped mid-tween restarts 50 above
        // wherever it stopped, though the tween still ends at txt_zjTitle_y.
        rect_zjTitle.position = new Vector3(rect_zjTitle.position.x, rect_zjTitle.position.y + 50f, 0f);
        txt_zjTitle.color = new Color(txt_zjTitle.color.r, txt_zjTitle.color.g, txt_zjTitle.color.b, 0f);
        rect_viewport.localPosition = new Vector3(-95f, rect_viewport.localPosition.y, 0f);

        foreach (var tween in tweens)
        {
            tween.Kill();
        }
        tweens.Clear();
    }


    private void SetTitleEffect()
    {
        // Offsets the list, icon and main title, then tweens them back over 0.5 s; the icon and
        // title targets are computed from the offset positions, so they end where they began (icon
        // -100 then +100, title +90 then -90).
        StopTitleEffect();
        rect_zjList.DOMoveY(rect_zjList_y, 0.5f);

        float icon_x = rect_mainIcon.position.x + 100f;
        rect_mainIcon.DOMoveX(icon_x, 0.5f);

        float title_y = rect_mainTitle.position.y - 90f;
        rect_mainTitle.DOMoveY(title_y, 0.5f);
    }

    private void StopTitleEffect()
    {
        // The list rises 20, the icon moves left 100 and the title rises 90, each from wherever it
        // currently is.
        rect_zjList.position = rect_zjList.position + new Vector3(0f, 20f, 0f);
        rect_mainIcon.position = rect_mainIcon.position - new Vector3(100f, 0f, 0f);
        rect_mainTitle.position = rect_mainTitle.position + new Vector3(0f, 90f, 0f);
    }

    private void OnPHBClick()
    {
        UnitySingleton<AudioMgr>.Instance.PlayAudio(AudioType.NormalButtonClick);




        EventCenter.Broadcast(EventType.OpenPHBCanvas);
        // The panel opens first; SetPHBCanvas is broadcast with 0 and the rank index only when
        // UpdatePassPHBRank calls back.
        PointGameDataMgr.Instance.UpdatePassPHBRank((rankIndex) =>
        {
            EventCenter.Broadcast(EventType.SetPHBCanvas, 0, rankIndex);
        });
    
        
    }


}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡选择界面中的一个关卡
/// </summary>
public class GateItem : MonoBehaviour
{
    private Button btn_gate;
    private Image img_gate;
    private Text txt_index;
    private GameObject img_lock;
    private GameObject img_pass;

    private int m_index;
    private PointGameUI m_ui;

    private void Awake()
    {
        btn_gate = GetComponent<Button>();
        btn_gate.onClick.AddListener(OnGateClick);
        img_gate = GetComponent<Image>();
        txt_index = transform.Find("Txt_Index").GetComponent<Text>();
        img_lock = transform.Find("Img_Lock").gameObject;
        img_pass = transform.Find("Img_Pass").gameObject;

        EventCenter.AddListener<Color>(EventType.ChangeGateItemColor, ChangeGateItemColor);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<Color>(EventType.ChangeGateItemColor, ChangeGateItemColor);
    }

    public void InitItem(int index, PointGameUI ui)
    {
        m_index = index;
        m_ui = ui;
        txt_index.text = index.ToString();
    }

    /// <summary>
    /// 显示关卡的状态，未解锁的关卡不能点击
    /// </summary>
    public void SetItemType(PointGame24.GateMsg type)
    {
        img_lock.SetActive(type == PointGame24.GateMsg.Lock);
        img_pass.SetActive(type == PointGame24.GateMsg.Pass);
        btn_gate.interactable = type != PointGame24.GateMsg.Lock;
    }

    private void ChangeGateItemColor(Color color)
    {
        img_gate.color = color;
    }

    private void OnGateClick()
    {
        UnitySingleton<AudioMgr>.Instance.PlayAudio(AudioType.NormalButtonClick);
        PointGameDataMgr.Instance.curGateIndex = m_index;
        m_ui.EnterGate(m_index);
    }
}

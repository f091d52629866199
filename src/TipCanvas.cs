/*
 * Shows the TipPanel child when OpenTipCanvas is broadcast. Its back button plays a click, hides
 * the panel and broadcasts OpenPointGameCanvas with PointGameDataMgr's curGateIndex; the listener
 * added in Awake is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipCanvas : MonoBehaviour
{
    private Button btn_back;

    private GameObject canvas;
    private void Awake()
    {
        btn_back = transform.Find("TipPanel/Btn_Back").GetComponent<Button>();
        btn_back.onClick.AddListener(OnBackClick);

        canvas = transform.Find("TipPanel").gameObject;

        EventCenter.AddListener(EventType.OpenTipCanvas,ShowCanvas);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.OpenTipCanvas, ShowCanvas);
    }

    private void ShowCanvas()
    {
        canvas.SetActive(true);
    }

    private void OnBackClick()
    {
        UnitySingleton<AudioMgr>.Instance.PlayAudio(AudioType.NormalButtonClick);
        canvas.SetActive(false);


        EventCenter.Broadcast(EventType.OpenPointGameCanvas, PointGameDataMgr.Instance.curGateIndex);
    }
}

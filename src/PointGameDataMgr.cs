using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 闯关模式的数据
/// </summary>
public class PointGameDataMgr : UnitySingleton<PointGameDataMgr>
{
    public int lastSelectedZJ;
    public int curZJIndex = 1;
    public int curGateIndex = 1;
    //每个章节下一个要闯的关卡，1为一关未过
    public int[] passGateIndex = new int[6] { 1, 1, 1, 1, 1, 1 };

    private string token;

    private void Awake()
    {
        base.Awake();
        lastSelectedZJ = PlayerPrefs.GetInt("LastSelectedZJ");
        InitToken();
    }

    /// <summary>
    /// 本地模式用设备标识登录，保存Token
    /// </summary>
    public void InitToken()
    {
        string id = SystemInfo.deviceUniqueIdentifier;
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "userphone", id }, { "password", id } };
        NetWork.Instance.NetGet(WebURL.GetLocalLoginURL(id, id), null, null, parameters, (data) => { token = data; });
    }

    /// <summary>
    /// 获取成绩榜上的排名
    /// </summary>
    public void UpdatePassPHBRank(CallBack<int> callBack)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "currentPage", "1" }, { "pageSize", "10" }, { "ptype", "0" } };
        NetWork.Instance.NetGet(WebURL.GetUpdateRankURL(0), WebURL.URLHeader, WebURL.GetHeaderToken(token), parameters, (data) => { callBack(int.Parse(data)); });
    }
}

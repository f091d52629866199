/*
 * Builds server endpoint strings from a base domain taken from the DOMAIN_NAME environment
 * variable when it is set, otherwise from a Base64-stored default decoded as UTF-8. Keys are
 * stored the same way and decoded on every read. The static URL fields are computed once when the
 * type initializes, while the methods read DomainName on each call; query values pass through
 * EscapeQueryValue.
 */
using System.Text;
using UnityEngine;

public class WebURL
{
    //获取头部认证
    public static string GetHeaderToken(string token)
    {
        // The result begins with a space, e.g. token abc gives " Bearer abc" with the leading
        // space.
        return " Bearer " + token;
    }
    /// <summary>
    /// Must stay declared above the static URL fields: field initializers run in textual order, and
    /// those fields read DomainName, which decodes this value.
    /// </summary>
    private static string domainName = "aHR0cHM6Ly95ZnlvdXhpYXBpLnl1ZmVuZ2FveW91LmNvbS8=";

    public static readonly string URLHeader = "Authorization";
    public static readonly string URLHeader2 = "activate";

    private static string publicKey = "bGZ1SHJ2SWZ1V1dyTXZDNVFwYTd4UQ==";
    private static string privateKey = "R3JiQidhtOMKJOplq6OqwUiUXuT7TW==";

    public static string DomainName
    {
        get
        {
            // The environment value wins when present and is used as-is, not Base64-decoded.
            return System.Environment.GetEnvironmentVariable("DOMAIN_NAME") ?? Base64Code(domainName);
        }
    }

    public static string PublicKey
    {
        get
        {
            return Base64Code(publicKey);
        }
    }

    public static string PrivateKey
    {
        get
        {
            return Base64Code(privateKey);
        }
    }

    public static string Base64Code(string str)
    {
        // Decodes despite the name; invalid Base64 throws FormatException.
        byte[] c = System.Convert.FromBase64String(str);
        return System.Text.Encoding.UTF8.GetString(c);
    }

    private static string EscapeQueryValue(string value)
    {
        // Null becomes empty; other values are percent-encoded, e.g. a&b becomes a%26b.
        return value == null ? "" : System.Uri.EscapeDataString(value);
    }

    //登录
    public static string GetLoginURL(string phone, string password)
    {
        return DomainName + "api/secret/loginByToken?userphone=" + EscapeQueryValue(phone) + "&password=" + EscapeQueryValue(password);
    }

    //初始化账户
    public static readonly string InitUserDataURL = DomainName + "api/calctfour/getUserbasic";

    //通用
    public static readonly string UpdatePassCountURL = DomainName + "api/calctfour/updatePsstimes";
    public static readonly string UpdateWinCountURL = DomainName + "api/calctfour/updateWintimes";

    //获取道具
    public static readonly string UseTipURL = DomainName + "api/calctfour/updateByUseTip";
    //存储道具
    public static readonly string WatchAdvGetTipURL = DomainName + "api/calctfour/getADTiptimes";
    //获取成绩榜数据
    public static string GetUpdateRankURL(int type)
    {
        // Always requests page 1 with 10 entries; type is appended as a number.
        return DomainName + "api/calctfour/getListCalcRank?currentPage=1&pageSize=10&ptype=" + type;
    }
    //获取防沉迷数据
    public static string GetFCMDataURL = DomainName + "api/secret/GetModelAntiobsession?ptype=2";
    //编辑防沉迷数据
    public static string GetChangeFCMDataURL()
    {
        return DomainName + "api/secret/EditAntiobsession";
    }
    //匹配对战
    public static readonly string MatchReqURL = DomainName + "api/calctfour/entermatching";
    //取消匹配对战
    public static readonly string CancelMatchReqURL = DomainName + "api/calctfour/cancelmatch";
    //上传对战数据
    public static readonly string SendFightDataURL = DomainName + "api/calctfour/updatePvpUsetInfo";
    //获取对战结果数据
    public static string GetFightDataURL(string roomid, int difficultyType)
    {
        return DomainName + "api/calctfour/getPvpResult?roomcode=" + EscapeQueryValue(roomid) + "&difficulty=" + difficultyType;
    }
    //私藏图片
    public static readonly string PrivateImgURL = DomainName + "headimg/ys.png";

    //通过Code进行微信端的登陆
    public static string GetUserDataWithCodeURL(string code, string openId)
    {
        // An empty openId leaves the openid parameter out.
        if (openId != "")
        {
            return DomainName + "api/secret/Wxlogin?code=" + EscapeQueryValue(code) + "&openid=" + EscapeQueryValue(openId) + "&yxtype=2";
        }
        else
        {
            return DomainName + "api/secret/Wxlogin?code=" + EscapeQueryValue(code) + "&yxtype=2";
        }
    }
    //注册
    public static readonly string RegisterURL = DomainName + "api/secret/register";
    //本地模式使用Token进行登陆
    public static string GetLocalLoginURL(string mac, string android)
    {
        return DomainName + "api/secret/loginByToken?userphone=" + EscapeQueryValue(mac) + "&password=" + EscapeQueryValue(android);
    }
    //游戏标识
    public static readonly int GAME_TAG = 2;
}

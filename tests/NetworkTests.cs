/*
 * Exercises the networking layer against the local HTTP server that the base class starts.
 * Requests are checked through the headers and log lines the server records, and replies are
 * checked against the files under the www folder. Every callback goes through Got, which stores
 * the text in a field that WaitUntil can poll. Tests that need scene objects call StartScene
 * first, and the rest call NetWork directly.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class NetworkTests : SceneTest
{
    /// <summary>
    /// Stays null until a callback fires, which lets a test show that failed requests never call
    /// back.
    /// </summary>
    private string reply;

    private void Got(string data) => reply = data;

    [Fact]
    public void LeaderboardShowsTheRankFromTheServer()
    {
        StartScene();
        // Reads the private token field by reflection and waits until login has stored it, so the
        // button press below comes after the login reply.
        WaitUntil(() => typeof(PointGameDataMgr).GetField("token", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PointGameDataMgr.Instance) != null);
        PointGameScene.Command("click " + Panel + "Btn_PHB");
        Assert.Contains("OpenPHBCanvas", output.ToString());
        // The rank screen is expected to be filled with index 0 and the server's raw reply text.
        WaitFor("SetPHBCanvas 0 " + Reply("api/calctfour/getListCalcRank"));
        // The header sent with the rank request must match the token header built from the login
        // reply, trimmed because GetHeaderToken puts a space in front.
        Assert.Equal(WebURL.GetHeaderToken(Reply("api/secret/loginByToken")).Trim(), Server.lastHeaders[WebURL.URLHeader]);
    }

    [Fact]
    public void NetGetSignsTheRequestAndHandsOnTheReply()
    {
        NetWork.Instance.NetGet(Domain + "api/secret/loginByToken", "optional", "header", new Dictionary<string, string> { { "a", "1" } }, Got);
        WaitUntil(() => reply != null);
        var headers = Server.lastHeaders;
        Assert.Equal("header", headers["optional"]);
        Assert.Equal(WebURL.PublicKey, headers["secretid"]);
        // The sign is UserMd5 over the public key, timespan, nonce, each form key joined to its
        // value ("a" and "1" give "a1"), and the private key, in that order. It is rebuilt here
        // from the headers actually sent.
        Assert.Equal(UserAccountMgr.UserMd5(WebURL.PublicKey + headers["timespan"] + headers["nonce"] + "a1" + WebURL.PrivateKey), headers["sign"]);
        Assert.Equal(Reply("api/secret/loginByToken"), reply);
    }

    [Fact]
    public void FailedRequestsLogAndShowTheTipWithoutCallback()
    {
        StartScene();
        NetWork.Instance.NetGet(Domain + "missing", null, null, null, Got);
        // A 404 reply is logged with its status line and brings up the error tip.
        WaitFor("Error: HTTP/1.1 404 Not Found");
        Assert.True(Find("NetErrorCanvas/Img_Bg").activeSelf);
        // Nothing is expected to listen on loopback port 1, so this error is logged with the URL
        // itself.
        NetWork.Instance.NetGet("http://127.0.0.1:1/", null, null, null, Got);
        WaitFor("Error: http://127.0.0.1:1/");
        // Neither failure reached Got.
        Assert.Null(reply);
    }

    [Fact]
    public void NetPostSendsTheFormWithStringsOrInts()
    {
        NetWork.Instance.NetPost(Domain + "api/calctfour/getListCalcRank", null, null, new[] { "name" }, new[] { "a b" }, null, Got);
        // The server logs the form url-encoded, so the space in "a b" arrives as "+". Int values
        // at the next call go through the same encoding.
        WaitFor("Server: POST /api/calctfour/getListCalcRank Authorization: name=a+b");
        WaitUntil(() => reply == Reply("api/calctfour/getListCalcRank"));
        NetWork.Instance.NetPost(Domain + "api/secret/loginByToken", null, null, new[] { "x", "y" }, new[] { 1, 2 }, null, Got);
        WaitFor("Server: POST /api/secret/loginByToken Authorization: x=1&y=2");
        WaitUntil(() => reply == Reply("api/secret/loginByToken"));
    }

    [Fact]
    public void NetPostWithUnevenKeysAndValuesSendsNothing()
    {
        NetWork.Instance.NetPost(Domain, null, null, new[] { "a", "b" }, new[] { "1" }, null, Got);
        NetWork.Instance.NetPost(Domain, null, null, new[] { "a" }, new int[0], null, Got);
        Frames(0.5f);
        // Splitting on the error text and subtracting one counts how often it appears: once for
        // each mismatched call, so two in all.
        Assert.Equal(2, output.ToString().Split("Error: 键值的数量不一致！").Length - 1);
        // No "Server:" line means neither request left the client.
        Assert.DoesNotContain("Server:", output.ToString());
    }

    [Fact]
    public void NetGetTextureHandsOnTheImage()
    {
        Texture2D texture = null;
        NetWork.Instance.NetGetTexture(WebURL.PrivateImgURL, t => texture = t);
        WaitUntil(() => texture != null);
        Assert.Equal((4, 2), (texture.width, texture.height));
    }

    [Fact]
    public void CheckNetShowsTheTipOfflineAndLogsInAgainOnline()
    {
        StartScene();
        WaitFor("Server: GET /api/secret/loginByToken");
        PointGameScene.Command("net off");
        // Just over two seconds of frames gives the connectivity check time to notice the change.
        Frames(2.1f);
        Assert.False(NetWork.Instance.isConnect);
        Assert.True(Find("NetErrorCanvas/Img_Bg").activeSelf);
        // Clearing the output makes the WaitFor below match only a new login request, not the one
        // made at start.
        output.GetStringBuilder().Clear();
        PointGameScene.Command("net on");
        Frames(2.1f);
        Assert.True(NetWork.Instance.isConnect);
        WaitFor("Server: GET /api/secret/loginByToken");
    }

    [Fact]
    public void NetErrorTipHidesTwoSecondsAfterTheLastCall()
    {
        StartScene();
        NetErrorCanvas.Instance.SetNetErrorTip();
        Frames(1.5f);
        // Calling again at 1.5 s restarts the two-second countdown.
        NetErrorCanvas.Instance.SetNetErrorTip();
        Frames(1.5f);
        // At 3.0 s only 1.5 s have passed since the last call, so the tip still shows. At 3.6 s
        // 2.1 s have passed, so it is hidden.
        Assert.True(Find("NetErrorCanvas/Img_Bg").activeSelf);
        Frames(0.6f);
        Assert.False(Find("NetErrorCanvas/Img_Bg").activeSelf);
    }

    [Fact]
    public void WebURLsEscapeTheirValues()
    {
        Assert.Equal(Domain, WebURL.DomainName);
        // Query values are percent-escaped (space as %20, & as %26, = as %3D), so they cannot
        // split the query string.
        Assert.Equal(Domain + "api/secret/loginByToken?userphone=a%20b&password=%26%3D", WebURL.GetLocalLoginURL("a b", "&="));
        Assert.Equal(Domain + "api/calctfour/getPvpResult?roomcode=r%2F1&difficulty=2", WebURL.GetFightDataURL("r/1", 2));
        Assert.Equal(Domain + "api/secret/Wxlogin?code=c%3F&openid=o%2B&yxtype=2", WebURL.GetUserDataWithCodeURL("c?", "o+"));
        // An empty openid drops that parameter entirely rather than sending it blank.
        Assert.Equal(Domain + "api/secret/Wxlogin?code=c&yxtype=2", WebURL.GetUserDataWithCodeURL("c", ""));
        Assert.Equal(" Bearer t", WebURL.GetHeaderToken("t"));
    }
}

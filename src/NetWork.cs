/*
 * Sends signed GET and form POST requests, plus unsigned texture downloads, as coroutines on this
 * singleton and hands the result to an EventCallBack. Signed requests carry a public-key header, a
 * Unix timestamp in seconds, a fresh GUID nonce and a sign header hashed by UserAccountMgr.UserMd5
 * from public key, timestamp, nonce, joined parameters and private key. A failed request logs the
 * error and, for GET and POST, shows NetErrorCanvas; the callback is invoked only on success.
 * Start also launches CheckNet, which polls reachability every two seconds and re-initializes the
 * token after a reconnect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;

public class NetWork : UnitySingleton<NetWork>
{
    private bool isOpen = true;
    /// <summary>
    /// Last known connection state; it starts true, so CheckNet calls InitToken only after a loss
    /// and recovery, not at startup.
    /// </summary>
    public bool isConnect = true;

    /// <summary>
    /// GET
    /// </summary>
    /// <param name="url"></param>
    /// <param name="headerName"></param>
    /// <param name="headerContent"></param>
    /// <param name="parameters"></param>
    /// <param name="getCallBack"></param>
    public void NetGet(string url, string headerName, string headerContent, Dictionary<string, string> parameters, EventCallBack<string> getCallBack)
    {
        // Logs only the part before '?', e.g. a/b?x=1 logs a/b.
        Debug.Log("Get:" + url.Split('?')[0]);
        StartCoroutine(Get(url, headerName, headerContent, parameters, getCallBack));
    }


    private IEnumerator Get(string url, string headerName, string headerContent, Dictionary<string, string> parameters, EventCallBack<string> getCallBack)
    {
        using UnityWebRequest www = UnityWebRequest.Get(url);
        //设置header
        if (headerName != null && headerContent != null)
        {
            www.SetRequestHeader(headerName, headerContent);
        }


        //签名数据
        //设置公钥明文
        www.SetRequestHeader("secretid", WebURL.PublicKey);
        //设置时间戳明文
        string timespan = ((DateTime.UtcNow.Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond).ToString();
        www.SetRequestHeader("timespan", timespan);
        string nonce = System.Guid.NewGuid().ToString();
        www.SetRequestHeader("nonce", nonce);
        // Parameters feed only the signature; the request still goes to url unchanged. Pairs join
        // as key then value with no separator, in dictionary enumeration order, e.g. {a:1, b:2}
        // gives a1b2.
        string joinedParameters = "";
        if (parameters != null)
        {
            foreach (var v in parameters)
            {
                joinedParameters += v.Key + v.Value;
            }
        }
        string signStr = WebURL.PublicKey + timespan + nonce + joinedParameters + WebURL.PrivateKey;
        signStr = UserAccountMgr.UserMd5(signStr);
        www.SetRequestHeader("sign", signStr);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogError(www.error);
            Debug.LogError(url.Split('?')[0]);
            NetErrorCanvas.Instance.SetNetErrorTip();
        }
        else
        {
            getCallBack.Invoke(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// Signs exactly as Get does; parameters again only build the signature, while the form fields
    /// travel in the body.
    /// </summary>
    private IEnumerator Post(string url, string headerName, string headerContent, WWWForm w, Dictionary<string, string> parameters, EventCallBack<string> getCallBack)
    {
        UnityWebRequest request = UnityWebRequest.Post(url, w);
        //设置header
        if (headerName != null && headerContent != null)
        {
            request.SetRequestHeader(headerName, headerContent);
        }



        //签名数据
        //设置公钥明文
        request.SetRequestHeader("secretid", WebURL.PublicKey);
        //设置时间戳明文
        string timespan = ((DateTime.UtcNow.Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond).ToString();
        request.SetRequestHeader("timespan", timespan);
        string nonce = System.Guid.NewGuid().ToString();
        request.SetRequestHeader("nonce", nonce);


        string joinedParameters = "";
        if (parameters != null)
        {
            foreach (var v in parameters)
            {
                joinedParameters += v.Key + v.Value;
            }
        }
        string signStr = WebURL.PublicKey + timespan + nonce + joinedParameters + WebURL.PrivateKey;
        signStr = UserAccountMgr.UserMd5(signStr);
        Debug.Log(signStr);
        request.SetRequestHeader("sign", signStr);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.error);
            Debug.LogError(url);
            NetErrorCanvas.Instance.SetNetErrorTip();
        }
        else
        {
            getCallBack.Invoke(request.downloadHandler.text);
        }
    }

    /// <summary>
    /// POST
    /// </summary>
    public void NetPost(string url, string headerName, string headerContent, string[] keys, string[] values, Dictionary<string, string> parameters, EventCallBack<string> getCallBack)
    {
        Debug.Log("Post:" + url);
        WWWForm w = new WWWForm();
        // Mismatched key and value counts log an error and send nothing, so the callback never
        // fires.
        if (keys.Length == values.Length)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                w.AddField(keys[i], values[i]);
            }
            StartCoroutine(Post(url, headerName, headerContent, w, parameters, getCallBack));
        }
        else
        {
            Debug.LogError("键值的数量不一致！");
        }
    }

    /// <summary>
    /// Integer-value form overload with the same length check as the string version, but without
    /// the Post log line.
    /// </summary>
    public void NetPost(string url, string headerName, string headerContent, string[] keys, int[] values, Dictionary<string, string> parameters, EventCallBack<string> getCallBack)
    {
        WWWForm w = new WWWForm();
        if (keys.Length == values.Length)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                w.AddField(keys[i], values[i]);
            }
            StartCoroutine(Post(url, headerName, headerContent, w, parameters, getCallBack));
        }
        else
        {
            Debug.LogError("键值的数量不一致！");
        }
    }

    public void NetGetTexture(string url, EventCallBack<Texture2D> getCallBack)
    {
        StartCoroutine(GetTexture(url, getCallBack));
    }

    private IEnumerator GetTexture(string url, EventCallBack<Texture2D> getCallBack)
    {
        using UnityWebRequest uwr = new UnityWebRequest(url);
        Debug.Log(url);
        // Passing true keeps the texture readable from script. Failures here are only logged: no
        // NetErrorCanvas tip and no callback.
        DownloadHandlerTexture textureDL = new DownloadHandlerTexture(true);
        uwr.downloadHandler = textureDL;

        yield return uwr.SendWebRequest();

        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.LogError(uwr.error);
        }
        else
        {
            getCallBack.Invoke(textureDL.texture);
        }
    }

    /// <summary>
    /// Callback type used by every request method; it receives the response text or the downloaded
    /// texture.
    /// </summary>
    public delegate void EventCallBack<T>(T arg1);

    public void SetError(string data)
    {

    }

    private void Start()
    {
        StartCoroutine(CheckNet());
    }

    private int GetNetType()
    {
        // Maps reachability to 0 for none, 1 for carrier data and 2 for local network; the
        // fallback 3 falls through CheckNet's switch with no effect.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                return 0;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return 1;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return 2;
        }
        return 3;
    }

    public IEnumerator CheckNet()
    {
        while (isOpen)
        {
            int type = GetNetType();

            // While unreachable, the tip is re-shown on every two-second pass, restarting its own
            // two-second timer, so it stays visible until the connection returns.
            switch (type)
            {
                case 0:
                    NetErrorCanvas.Instance.SetNetErrorTip();
                    if (isConnect)
                    {
                        isConnect = false;
                    }
                    break;
                case 1:
                case 2:
                    // Only the transition from disconnected to connected calls InitToken, once per
                    // reconnect.
                    if (!isConnect)
                    {
                        isConnect = true;
                        PointGameDataMgr.Instance.InitToken();
                    }
                    break;
            }
            yield return new WaitForSeconds(2f);
        }
    }

    private void OnApplicationQuit()
    {
        // Lets CheckNet's while loop end at its next check after the current wait.
        isOpen = false;
    }
}

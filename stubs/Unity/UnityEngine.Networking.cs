// Stand-in for UnityEngine.Networking: UnityWebRequest sends for real through System.Net.Http.
using System;
using System.Buffers.Binary;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public class UnityWebRequest : IDisposable
{
    private static readonly HttpClient client = new HttpClient();
    private readonly HttpRequestMessage message;

    public DownloadHandler downloadHandler { get; set; }
    public bool isNetworkError { get; private set; }
    public bool isHttpError { get; private set; }
    public string error { get; private set; }

    public UnityWebRequest(string url)
    {
        message = new HttpRequestMessage(HttpMethod.Get, url);
    }

    public static UnityWebRequest Get(string url) => new UnityWebRequest(url) { downloadHandler = new DownloadHandler() };

    /// <summary>
    /// The form goes as application/x-www-form-urlencoded
    /// </summary>
    public static UnityWebRequest Post(string url, WWWForm formData)
    {
        UnityWebRequest request = Get(url);
        request.message.Method = HttpMethod.Post;
        request.message.Content = new FormUrlEncodedContent(formData.fields);
        return request;
    }

    public void Dispose() => message.Dispose();

    public void SetRequestHeader(string name, string value) => message.Headers.TryAddWithoutValidation(name, value);

    public AsyncOperation SendWebRequest() => new AsyncOperation { task = Send() };

    private async Task Send()
    {
        try
        {
            HttpResponseMessage response = await client.SendAsync(message);
            downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
            isHttpError = (int)response.StatusCode >= 400;
            error = isHttpError ? "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase : null;
        }
        catch (Exception e)
        {
            isNetworkError = true;
            error = e.Message;
        }
    }
}

public class DownloadHandler
{
    internal byte[] data;

    public string text => data == null ? null : Encoding.UTF8.GetString(data);
}

public class DownloadHandlerTexture : DownloadHandler
{
    public DownloadHandlerTexture(bool readable)
    {
    }

    /// <summary>
    /// A texture of the PNG's width and height, read from its header
    /// </summary>
    public Texture2D texture => new Texture2D(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)));
}

// Stand-in for the game's web server: answers every GET or POST with the bytes of FOLDER/<path> (www/ by default),
// 404 where there is none, and prints a line a request: method, path and query, Authorization, a form's body.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;

public static class Server
{
    /// <summary>
    /// The last request's headers, for the tests
    /// </summary>
    public static NameValueCollection lastHeaders;

    public static void Main(string[] args)
    {
        Serve(Listen(int.Parse(args[0])), args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "www"));
    }

    public static HttpListener Listen(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Server on http://127.0.0.1:" + port + "/");
        return listener;
    }

    public static void Serve(HttpListener listener, string folder)
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            Console.WriteLine("Server: " + request.HttpMethod + " " + request.Url.PathAndQuery + " Authorization:" + request.Headers["Authorization"] + " " + body);
            lastHeaders = request.Headers;
            string file = Path.Combine(folder, request.Url.AbsolutePath.TrimStart('/'));
            if (File.Exists(file))
            {
                context.Response.OutputStream.Write(File.ReadAllBytes(file));
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}

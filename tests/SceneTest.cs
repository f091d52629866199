using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene as the example builds it, the server stand-in on a free port, and the output that both print
public abstract class SceneTest : IDisposable
{
    protected const string Panel = "PointGameUI/MainPanel/";
    protected static readonly string Www = Path.Combine(AppContext.BaseDirectory, "www");
    protected static readonly string Domain = StartServer();
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Host.Clear();
        PlayerPrefs.path = Path.GetTempFileName();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    private static string StartServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = Server.Listen(port);
        new Thread(() => Server.Serve(listener, Www)) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("DOMAIN_NAME", "http://127.0.0.1:" + port + "/");
        return "http://127.0.0.1:" + port + "/";
    }

    protected void StartScene()
    {
        PointGameScene.Build();
        Host.Frame(1f / 60f);
    }

    protected static void Frames(float seconds)
    {
        for (float time = 0f; time < seconds; time += 1f / 60f)
        {
            Host.Frame(1f / 60f);
        }
    }

    // Frames in real time until the output holds the text
    protected void WaitFor(string text)
    {
        for (int i = 0; i < 500 && !output.ToString().Contains(text); i++)
        {
            Host.Frame(1f / 60f);
            Thread.Sleep(10);
        }
        Assert.Contains(text, output.ToString());
    }

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static Text Text(string path) => Find(path).GetComponent<Text>();

    protected static GameObject Gate(int number) => Find(PointGameScene.GatePages).transform.GetChild((number - 1) / 24).GetChild((number - 1) % 24).gameObject;
}

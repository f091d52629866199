/*
 * Base class for the scene tests. The static constructor serves the www folder on a free loopback
 * port on a background thread and publishes that address through DOMAIN_NAME. Each instance resets
 * the host, gives PlayerPrefs a fresh temp file and captures Console output, which Dispose
 * restores. Helpers drive the frame loop, either for a fixed span of game time or until a
 * condition holds.
 */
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
    protected const string MainPanel = "PointGameUI/MainPanel";
    protected const string Panel = MainPanel + "/";
    protected static readonly string Www = Path.Combine(AppContext.BaseDirectory, "www");
    protected static readonly string Domain;
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    // Before WebURL is first read: the server's address stands in for the hidden domain
    static SceneTest()
    {
        // Port 0 asks the OS for any free port. The probe is stopped at once so the listener can
        // bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = Server.Listen(port);
        new Thread(() => Server.Serve(listener, Www)) { IsBackground = true }.Start();
        Domain = "http://127.0.0.1:" + port + "/";
        Environment.SetEnvironmentVariable("DOMAIN_NAME", Domain);
    }

    protected SceneTest()
    {
        Host.Clear();
        // A new temp file per test keeps saved choices from leaking between tests.
        PlayerPrefs.path = Path.GetTempFileName();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected static string Reply(string path) => File.ReadAllText(Www + "/" + path);

    protected void StartScene()
    {
        PointGameScene.Build();
        Host.Frame(1f / 60f);
    }

    protected static void Frames(float seconds)
    {
        // Steps in 1/60 s frames, so 0.5 runs about 30 frames of game time.
        for (float time = 0f; time < seconds; time += 1f / 60f)
        {
            Host.Frame(1f / 60f);
        }
    }

    // Frames in real time until it is done
    protected static void WaitUntil(Func<bool> done)
    {
        // Allows at most 500 frames with 10 ms sleeps, roughly five seconds of real time for
        // network threads to finish. The assertion below then fails the test on timeout.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Host.Frame(1f / 60f);
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    protected void WaitFor(string text) => WaitUntil(() => output.ToString().Contains(text));

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static Text Text(string path) => Find(path).GetComponent<Text>();
}

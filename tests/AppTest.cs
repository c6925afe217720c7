// Test helper: starts the stand-in servers once, gives each test a fresh persistent data folder,
// and builds the host's scenes as the started app does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter writer;
    static int port;

    protected AppTest()
    {
        writer = TextWriter.Synchronized(output);
        Console.SetOut(writer);
        // The app's static state starts as in a new run.
        SaveLoad.list1 = new List<int>();
        SaveLoad.list2 = new List<string>();
        APIRequestController.countdownstatus = false;
        // A server that fails to start is tried again on another free port.
        for (int attempt = 0; attempt < 3 && !Listening(); attempt++)
        {
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int freePort = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            port = freePort;
            Thread server = new Thread(() =>
            {
                try
                {
                    Program.Main(new[] { freePort.ToString() });
                }
                catch (Exception e)
                {
                    console.WriteLine("server failed: " + e.Message);
                }
            });
            server.IsBackground = true;
            server.Start();
            for (int i = 0; i < 50 && server.IsAlive && !Listening(); i++)
            {
                Thread.Sleep(100);
            }
        }
        Environment.SetEnvironmentVariable("APP_SERVER", "http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("LOCATION", null);
        Environment.SetEnvironmentVariable("REACHABILITY", null);
        string folder = Path.Combine(Path.GetTempPath(), "apptest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
    }

    // What the app and the servers (from their own threads) have printed during the test.
    protected string Log
    {
        get { lock (writer) { return output.ToString(); } }
    }

    protected void ClearLog()
    {
        lock (writer)
        {
            output.GetStringBuilder().Clear();
        }
    }

    protected int Count(string part)
    {
        return Log.Split(part).Length - 1;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    static bool Listening()
    {
        try
        {
            new System.Net.Sockets.TcpClient("127.0.0.1", port).Dispose();
            return true;
        }
        catch (System.Net.Sockets.SocketException)
        {
            return false;
        }
    }

    // Loads Main behind the key check: the licence stand-in refuses, and the test goes on stepping
    // frames after the app has asked to quit.
    protected void StartMain(bool helpShown = true)
    {
        if (helpShown)
        {
            PlayerPrefs.SetInt("helpShown", 1);
        }
        Host.Start(1);
        Host.Frame();
    }

    // Steps frames until the condition holds, for at most the given seconds of real time; game
    // time runs faster, a frame each millisecond.
    protected static void Until(Func<bool> condition, float seconds = 10f)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < seconds)
        {
            Host.Frame();
            Thread.Sleep(1);
        }
        Assert.True(condition(), "condition not reached in " + seconds + " s");
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}

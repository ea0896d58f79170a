using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The server stand-in runs once, in its own process on a free port; each test starts the example's player anew
/// from Boot as a new device.
/// </summary>
public static class Lobby
{
    /// <summary>
    /// Holds the server's console lines. The output callback appends them under a lock, and readers
    /// take ToArray copies.
    /// </summary>
    static readonly List<string> serverLog = new List<string>();
    static Process server;

    public static void Open(bool release = false)
    {
        if (server == null)
        {
            // Port 0 lets the system pick a free port; the probe is stopped so that the server can
            // bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " " + url) { RedirectStandardOutput = true });
            server.OutputDataReceived += (sender, line) => { lock (serverLog) serverLog.Add(line.Data ?? ""); };
            server.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
            // Waits for the server's startup line before any request is made.
            Assert.True(ServerSaw("listening on"));
            AppInfo.ServerMap["test"] = url;
            PlayerPrefs.SetString("server", "test");
            Host.Register();
        }
        // A fresh device id makes the server create a new user from its new_user record, so each
        // test starts from the same account.
        PlayerPrefs.SetString("device_id", Guid.NewGuid().ToString());
        Player.Start("Boot", release);
        Player.Wait(0.5f);
    }

    public static int ServerCount(string text)
    {
        // Polls every 50 ms, for up to 2.5 seconds of real time, until some line matches, then
        // counts the matches. It gives 0 if nothing matched in time.
        for (int i = 0; i < 50 && !serverLog.ToArray().Any(line => line.Contains(text)); i++) Thread.Sleep(50);
        return serverLog.ToArray().Count(line => line.Contains(text));
    }

    public static bool ServerSaw(string text) => ServerCount(text) > 0;

    public static void Do(params string[] commands) => commands.ToList().ForEach(Player.Command);

    public static bool Until(Func<bool> condition)
    {
        // Allows up to 300 waits of 0.1 seconds, which is 30 simulated seconds.
        for (int i = 0; i < 300 && !condition(); i++) Player.Wait(0.1f);
        return condition();
    }

    public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    public static string Sprite(string path) => GameObject.Find(path).GetComponent<Image>().sprite.name;

    public static bool Shown(string path) => GameObject.Find(path) != null;

    public static bool Interactable(string path) => GameObject.Find(path).GetComponent<Button>().interactable;

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}

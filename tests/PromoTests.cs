/*
 * Runs the winning-page promo against a local python3 http.server that serves a folder of files,
 * so the game fetches its promo image, link and status flag from disk. AdServer picks a free port,
 * starts the server and waits until it accepts connections. WinLevelOne puts the server's URL in
 * AD_SERVER, boots home, gives the promo time to load, then disposes the server before a level is
 * played and won. The two tests differ only in the folder served: the checked-in one, or a temp
 * copy whose status file reads "false".
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The promo image, through the promo-image server stand-in (python3 -m http.server) on a free port.</summary>
public class PromoTests : GameTest
{
    sealed class AdServer : IDisposable
    {
        readonly Process process;
        public readonly string Url;

        public AdServer(string directory)
        {
            // Binding to port 0 lets the OS pick an unused port; the probe is stopped so python
            // can bind that same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            process = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory \"{directory}\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Redirected output is read and thrown away, so the child never stalls on a full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            Url = "http://127.0.0.1:" + port;
            // Polls up to 100 times, 50 ms apart (about 5 s); if no connection succeeds, the
            // constructor still returns without error.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(50); }
            }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            // Clearing AD_SERVER keeps later boots in the same process from reading a dead URL.
            Environment.SetEnvironmentVariable("AD_SERVER", null);
        }
    }

    static string ServedFolder()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "adserver"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "stubs", "adserver");
    }

    /// <summary>Home loads the promo, then level 1 is won (a short level 1 with target 0 and 1 s).</summary>
    void WinLevelOne(string folder)
    {
        // The server lives only through boot and the 0.2 s wait, so the promo must already be
        // fetched before the level starts.
        using (var server = new AdServer(folder))
        {
            Environment.SetEnvironmentVariable("AD_SERVER", server.Url);
            Boot(Seeded);
            Run("wait 0.2");
        }
        StartLevel(1, 1, 0, 1);
        // Four seconds is well past the 1 s level, so it ends won and the winning page with its
        // promo appears.
        Run("wait 4");
    }

    [Fact]
    public void WinningLevelOneSlidesThePromoInAndItsButtonsWork()
    {
        WinLevelOne(ServedFolder());
        Assert.Equal("https://example.com/promo-game", GameManager.Instance.link);
        Assert.Equal("true", GameManager.Instance.boolyesno);
        // A height of 2 shows the sprite was built from the served image, not a default.
        Assert.Equal(2, Find<UnityEngine.UI.Image>("PromoImage").sprite.rect.height);
        Assert.Equal(0f, Find("PromoPanel").transform.localPosition.x, 3);
        // The game is paused while the promo is shown; the cross button resumes it and slides the
        // panel far off to the left.
        Assert.Equal(0f, Time.timeScale);
        Run("click CrossButton", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find("PromoPanel").transform.localPosition.x < -10000);
        Run("click InstallButton");
        Assert.Contains("[url] https://example.com/promo-game", Output);
    }

    [Fact]
    public void NothingIsShownUnlessTheFlagIsTrue()
    {
        // A fresh folder per run holds copies of the image and link files, but its status file
        // says "false".
        string folder = Path.Combine(Path.GetTempPath(), "adserver-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(folder, "unity-ads", "api"));
        foreach (string f in new[] { "getAdImg", "getAdPs" })
            File.Copy(Path.Combine(ServedFolder(), "unity-ads", "api", f), Path.Combine(folder, "unity-ads", "api", f));
        File.WriteAllText(Path.Combine(folder, "unity-ads", "api", "getAdStatus"), "false");
        WinLevelOne(folder);
        Directory.Delete(folder, true);
        Assert.NotNull(Find("WinningPage"));
        // The panel keeps its off-screen x of 1500 and time is not paused.
        Assert.Equal(1500f, Find("PromoPanel").transform.localPosition.x);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[analytics] Ad is not come", Output);
    }
}

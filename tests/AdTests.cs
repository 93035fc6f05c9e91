/*
 * Runs the ad scenarios against the network stub, which UNITY_HOSTS either routes to a Python
 * http.server on a free loopback port serving stubs/config-server or leaves unrouted so the config
 * request fails. Each test starts a scene, runs frames and checks the printed lines. A test that
 * starts the server kills it in finally, so the process ends even when an assertion throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class AdTests : Session
{
    /// <summary>
    /// Serves stubs/config-server on 127.0.0.1 as README says, and points game.res.example at it.
    /// </summary>
    static Process ConfigServer()
    {
        // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
        // http.server can bind that number.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var root = AppContext.BaseDirectory;
        // Walks up from the test binary's folder to the first one that holds stubs; that folder
        // becomes the server's working directory, so the relative -d path resolves.
        while (!Directory.Exists(Path.Combine(root, "stubs")))
        {
            root = Path.GetDirectoryName(root);
        }

        var server = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 -d stubs/config-server")
            { WorkingDirectory = root, RedirectStandardError = true, RedirectStandardOutput = true });
        // Polls until the server accepts a connection, up to 100 tries 100 ms apart (about 10 s);
        // if it never does, the loop ends and the test goes on anyway.
        for (int i = 0; i < 100; i++)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Dispose();
                break;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }

        Environment.SetEnvironmentVariable("UNITY_HOSTS", $"game.res.example=http://127.0.0.1:{port}");
        return server;
    }

    [Fact]
    public void TheRemoteConfigOverridesTheLocalOne()
    {
        var server = ConfigServer();
        try
        {
            var said = Start("xiaoxiao") + Run("wait 0.1");
            Assert.Contains("object text: enable=True", said);
            Assert.Contains("ad SDK: init appId=xiaoxiao-remote-app appKey=xiaoxiao-remote-key", said);
            Assert.Contains("ad SDK: loading banner xiaoxiao-remote-banner 1080x100", said);
            Assert.Contains("ad SDK: banner xiaoxiao-remote-banner shown at the bottom", said);
            Assert.Contains("ad SDK: loading rewarded video xiaoxiao-remote-video", said);
            Assert.DoesNotContain("GDPR", said);
        }
        finally
        {
            server.Kill();
        }
    }

    [Fact]
    public void AFailedReadKeepsTheLocalConfigAndEUUsersSeeTheConsentPage()
    {
        Environment.SetEnvironmentVariable("ANYTHINK_USER_LOCATION", "EU");
        // Session's constructor clears UNITY_HOSTS, so here the config request finds no route and
        // fails with the stub's resolve error.
        var said = Start("diedie") + Run("wait 0.1");
        Assert.Contains("找到Topon本地配置:com.example.diedie", said);
        Assert.Contains("Error: Cannot resolve destination host", said);
        Assert.Contains("ad SDK: init appId=local-app appKey=local-key", said);
        Assert.Contains("ad SDK: GDPR consent page shown", said);
    }

    [Fact]
    public void WithAdsDisabledNoAdIsShownAndTheRewardComesAtOnce()
    {
        var server = ConfigServer();
        try
        {
            var said = Start("diedie");
            for (int i = 0; i < 10; i++)
            {
                // Ten pieces dropped 700 pixels aside take all of the 10 hp, so Continue must
                // refill Hp to 10 with no rewarded video or banner printed.
                said += Run("press Spawn", "move 700 0", "release", "wait 1.5");
            }

            said += Run("tap Continue");
            Assert.Equal("10", Text("Hp"));
            Assert.DoesNotContain("rewarded video", said);
            Assert.DoesNotContain("banner", said);
        }
        finally
        {
            server.Kill();
        }
    }
}

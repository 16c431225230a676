/*
 * Checks the update command end to end: a successful download, a download that cannot be written,
 * and a server that is gone. A throwaway Python process serves the update file on a free local
 * port, and the program reaches it through the http_proxy variable. Each dialog is driven by Read,
 * which keeps the message loop running until a field on the form shows that the check has ended,
 * then asserts and closes the dialog. The three runs must happen in this order, because the last
 * one needs the server to be killed first.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Telmetec.xControls;
using Xunit;

// Version > Vérifier les mises à jour... against the stand-in update server, reached as a proxy
[Collection("Program")]
public class UpdateTests
{
    readonly ProgramFixture P;

    public UpdateTests(ProgramFixture this_Fixture)
    {
        P = this_Fixture;
        // Every test in the "Program" collection shares one fixture, so each starts from the state
        // Reset leaves.
        P.Reset();
    }

    /// <summary>
    /// Reads a private instance field of the dialog by reflection, so the test can look at controls
    /// the form does not expose.
    /// </summary>
    static T Get<T>(Form f, string this_Field) =>
        (T)f.GetType().GetField(this_Field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);

    // Waits until the check has ended, reads the panel, then Annuler
    static Action<Form> Read(Func<Form, bool> this_Done, Action<Form> this_Check) => f =>
    {
        var myWatch = Stopwatch.StartNew();
        // Application.DoEvents lets the dialog's own work and events go on while the test waits on
        // the UI thread. After 20 seconds the check runs anyway, so a check that never ends fails
        // an assertion instead of hanging.
        while (!this_Done(f) && myWatch.Elapsed < TimeSpan.FromSeconds(20))
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        this_Check(f);
        Dialogs.Button("Annuler")(f);
    };

    [Fact]
    public void Update_check_downloads_when_the_server_answers_and_shows_the_error_when_not()
    {
        // Binding to port 0 lets the system pick a free port. The listener is stopped right away
        // so the server process can bind that same port.
        var myListener = new TcpListener(IPAddress.Loopback, 0);
        myListener.Start();
        int iPort = ((IPEndPoint)myListener.LocalEndpoint).Port;
        myListener.Stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + iPort);
        string sDir = AppDomain.CurrentDomain.BaseDirectory;
        var myServer = Process.Start(new ProcessStartInfo("python3",
            "\"" + Path.Combine(sDir, "server.py") + "\" " + iPort + " \"" + Path.Combine(sDir, "update", "Check Update.exe") + "\"") { UseShellExecute = false });
        try
        {
            // Waits up to 100 × 50 ms, about 5 seconds, for the server to accept connections
            // before the first check starts.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", iPort).Close(); break; }
                catch (SocketException) { Thread.Sleep(50); }
            }
            string sTarget = Path.Combine(Globals.My.App.Path(""), "download", "Check Update.exe");
            // Deleting the old copy first means the byte comparison below can only pass on a fresh
            // download.
            File.Delete(sTarget);
            Dialogs.Run(() => P.Click("mnu_Version_CheckUpdate"), Read(f => Get<LinkLabel>(f, "lnk_Check").Visible, f =>
            {
                Assert.Equal(Color.Green, Get<xPanel>(f, "xpa_Check")._BorderColor);
                Assert.Equal(100, Get<ProgressBar>(f, "pbar_Download").Value);
            }));
            Assert.Equal(File.ReadAllBytes(Path.Combine(sDir, "update", "Check Update.exe")), File.ReadAllBytes(sTarget));

            // a download that can't be written: the error, and no link to an installer that isn't there
            File.Delete(sTarget);
            // A directory at the download path makes writing the file fail, which produces the red
            // error state.
            Directory.CreateDirectory(sTarget);
            // This starts as true, so the assertion below also fails if the check callback never
            // runs.
            bool bLink = true;
            try
            {
                Dialogs.Run(() => P.Click("mnu_Version_CheckUpdate"), Read(f => Get<xPanel>(f, "xpa_Check")._BorderColor == Color.Red,
                    f => bLink = Get<LinkLabel>(f, "lnk_Check").Visible));
            }
            finally
            {
                // Removing the directory in finally keeps the blocking path from lasting into
                // later tests, even if this part fails.
                Directory.Delete(sTarget);
            }
            Assert.False(bLink);
        }
        finally
        {
            myServer.Kill();
            myServer.WaitForExit();
        }

        // With the server process gone, nothing listens on the port, so the connection is refused
        // and the panel shows that error.
        Dialogs.Run(() => P.Click("mnu_Version_CheckUpdate"), Read(f => Get<xPanel>(f, "xpa_Check")._BorderColor == Color.Red, f =>
        {
            Assert.Equal(Color.Red, Get<xPanel>(f, "xpa_Check")._BorderColor);
            Assert.Contains("refused", Get<xPanel>(f, "xpa_Check")._Labels[0]._Text);
            Assert.False(Get<LinkLabel>(f, "lnk_Check").Visible);
        }));
    }
}

/*
 * Runs stubs/campaign_server.py with python3 on the port of Utility.ApiBase for one test class.
 * Construction returns only once the port accepts connections, and disposal stops the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Evvavex.Core.Tests
{
    /// <summary>
    /// Starts stubs/campaign_server.py on the port of ApiBase for the tests of a class, and stops it.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly Process process;

        public StandInServer()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the build folder until stubs/campaign_server.py is found. Trimming the
            // separator makes GetDirectoryName step up one level.
            while (!File.Exists(Path.Combine(dir, "stubs", "campaign_server.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            int port = new Uri(Utility.ApiBase).Port;
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "campaign_server.py") + "\" " + port)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            });
            // Reading both streams keeps full pipe buffers from blocking the script.
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            // Up to 100 tries 100 ms apart, about ten seconds, before giving up.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("the campaign server stand-in did not start on port " + port);
        }

        public void Dispose()
        {
            // A script that already exited is not killed again.
            if (!process.HasExited) process.Kill();
            process.Dispose();
        }
    }
}

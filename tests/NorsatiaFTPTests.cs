/*
 * Runs NorsatiaFTP.GetFile against a real FTP server process. The constructor writes seeded random
 * bytes as the served file, takes a free loopback port, starts pyftpdlib on it and waits until it
 * accepts connections. Dispose then stops the server and removes both folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace TalviNo
{
    /// <summary>
    /// GetFile against pyftpdlib (python3-pyftpdlib), started for each test on a free loopback port,
    /// anonymous and read-only, serving a 5000-byte a.bin; each test saves into a new empty folder
    /// </summary>
    public class NorsatiaFTPTests : IDisposable
    {
        private readonly string served = Directory.CreateTempSubdirectory().FullName;
        private readonly string save = Directory.CreateTempSubdirectory().FullName;
        private readonly byte[] data = new byte[5000];
        private readonly string url;
        private readonly Process server;

        public NorsatiaFTPTests()
        {
            // Seed 1 gives the same bytes on every run, and the tests compare downloads against
            // this array.
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(served, "a.bin"), data);
            // Port 0 makes the OS pick an unused port, which is read back and released so
            // pyftpdlib can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            server = Process.Start("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {port} -d {served}");
            url = "ftp://127.0.0.1:" + port;
            // Retries a connect every 100 ms. Once tries reaches 100 the filter is false, so the
            // SocketException escapes and the test fails after about 10 seconds.
            for (int tries = 0; ; tries++)
            {
                try { new TcpClient("127.0.0.1", port).Dispose(); return; }
                catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(served, true);
            Directory.Delete(save, true);
        }

        [Fact]
        public void GetFile_SavesUnderFileName_ReplacingALongerFile()
        {
            // 6000 bytes exceeds the 5000 served, so leftover bytes would break equality unless
            // the old file is truncated.
            File.WriteAllBytes(Path.Combine(save, "a.bin"), new byte[6000]);
            Assert.True(new NorsatiaFTP().GetFile(save, url, "a.bin"));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(save, "a.bin")));
        }

        [Fact]
        public void GetFile_SavesUnderSaveName_OrFileNameWhenEmpty()
        {
            Assert.True(new NorsatiaFTP().GetFile(save, url, "a.bin", "b.bin"));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(save, "b.bin")));
            // An empty save name falls back to the remote file name.
            Assert.True(new NorsatiaFTP().GetFile(save, url, "a.bin", ""));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(save, "a.bin")));
        }

        [Fact]
        public void GetFile_MissingOnServer_AnswersFalse()
        {
            // A file absent on the server yields false rather than an exception.
            Assert.False(new NorsatiaFTP().GetFile(save, url, "missing.bin"));
        }
    }
}

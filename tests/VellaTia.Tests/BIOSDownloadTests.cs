using System;
using System.IO;
using Xunit;

namespace VellaTia.Tests
{
    public class BIOSDownloadTests : IDisposable
    {
        private readonly LoopbackServer server = new LoopbackServer();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public BIOSDownloadTests()
        {
            Directory.CreateDirectory(folder);
            // HttpHost is static, so each test points it at its own loopback server before making
            // any request.
            MyWebRequest.HttpHost = server.Root;
        }

        public void Dispose()
        {
            server.Dispose();
            // Recursive delete also removes a download left behind when an assert fails before
            // File.Delete.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FindsTheBoardOnTheSupportPageAndDownloadsItsBios()
        {
            // The X13SAE-F row comes first and must not count as a mention of X13SAE; the expected
            // link is ID=42 from the next row, whose name has a trailing space.
            server.Add("/support/bios.php", "<tr><td>X13SAE-F</td><td><a href=\"get.php?ID=77\">BIOS_X13SAEF.zip</a></td></tr>"
                + "<tr><td>X13SAE </td><td><a href=\"get.php?ID=42\">BIOS_X13SAE_2.1.zip</a></td></tr>");
            // The download path is built from the link's ID and file name
            // (/Bios/softfiles/42/...), not from the href itself.
            server.Add("/Bios/softfiles/42/BIOS_X13SAE_2.1.zip", "PK-image");
            MyWebRequest request = new MyWebRequest();

            Assert.True(request.ExtractWebPageInfo(server.Root + "/support/bios.php", 5000, "X13SAE", folder));
            Assert.Equal(server.Root + "/Bios/softfiles/42/BIOS_X13SAE_2.1.zip", request.BIOSURLHttp);
            Assert.True(request.HttpDownloadFile(5000));
            Assert.Equal("PK-image", File.ReadAllText(request.FileName));
            // downloadbytes counts the 8 bytes of "PK-image".
            Assert.Equal(8, request.downloadbytes);
            File.Delete(request.FileName);
        }

        [Fact]
        public void ALinkThatIsNotABiosFileIsSkippedForTheNextMention()
        {
            // The first mention links to manual.zip, which is not a BIOS file, so the second
            // mention's BIOS_B.zip must be chosen.
            server.Add("/support/bios.php", "<p>X13SAE <a href=\"x?ID=1\">manual.zip</a></p><p>X13SAE <a href=\"x?ID=2\">BIOS_B.zip</a></p>");
            MyWebRequest request = new MyWebRequest();

            Assert.True(request.ExtractWebPageInfo(server.Root + "/support/bios.php", 5000, "X13SAE", folder));
            Assert.EndsWith("/Bios/softfiles/2/BIOS_B.zip", request.BIOSURLHttp);
            // FileName joins folder and name with a backslash on every platform.
            Assert.Equal(folder + "\\BIOS_B.zip", request.FileName);
        }

        [Fact]
        public void WhenHttpFailsTheBiosComesOverFtp()
        {
            using (LoopbackFtpServer ftp = new LoopbackFtpServer { FileName = "BIOS_X13SAE_2.1.zip", Content = new byte[] { 0x50, 0x4B, 3, 4 } })
            {
                MyWebRequest.FtpHost = ftp.Root;
                // Nothing is served over HTTP at the softfiles path, so the HTTP download fails
                // and the FTP one must deliver the bytes.
                server.Add("/support/bios.php", "<td>X13SAE</td><td><a href=\"get.php?ID=42\">BIOS_X13SAE_2.1.zip</a></td>");
                MyWebRequest request = new MyWebRequest();

                Assert.True(request.ExtractWebPageInfo(server.Root + "/support/bios.php", 5000, "X13SAE", folder));
                Assert.False(request.HttpDownloadFile(5000));
                // The FTP address keeps the same /Bios/softfiles/{ID}/{name} path as the HTTP one.
                Assert.Equal(ftp.Root + "/Bios/softfiles/42/BIOS_X13SAE_2.1.zip", request.BIOSURLFtp);
                Assert.True(request.FtpDownloadFile(5000));
                Assert.Equal(new byte[] { 0x50, 0x4B, 3, 4 }, File.ReadAllBytes(request.FileName));
                File.Delete(request.FileName);
            }
        }

        [Fact]
        public void AMissingPageReportsFailure()
        {
            Assert.False(new MyWebRequest().ExtractWebPageInfo(server.Root + "/none", 5000, "X13SAE", folder));
        }
    }
}

// STAND-IN (content server replacement): the upgrade download. UPG_check (Server.Account.cs) offers the
// package that data/upgrade.txt names; a url on this server ("/downloads/PageOne.cab") is fetched by GET
// (ProxyServerBase.DownloadFile) and answered here. The real package, a device CAB, can't be had: the
// CAB installer stand-in (stubs/CabInstaller), built beside this server, is served in its place.
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        [Page("PageOne.cab")]
        Payload UpgradePackage(Request request)
        {
            string folder = Path.GetDirectoryName(typeof(Server).Assembly.Location);
            return new Payload(string.Empty).Bytes(File.ReadAllBytes(Path.Combine(folder, "CabInstaller.exe")));
        }
    }
}

// STAND-IN (content server replacement): the upgrade download. UPG_check (Server.Account.cs) offers the
// package that data/upgrade.txt names; a url on this server ("/downloads/PageOne.cab") is fetched by GET
// (ProxyServerBase.DownloadFile) and answered here with the file of that name in data/downloads/. The real
// package, a device CAB, can't be had: the file there is a stand-in.
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        [Page("PageOne.cab")]
        Payload UpgradePackage(Request request)
        {
            return new Payload(string.Empty).Bytes(File.ReadAllBytes(DataFile(Path.Combine("downloads", request.Page))));
        }
    }
}

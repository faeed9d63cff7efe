/*
 * Contract for each feed: a description, a command name, its URL query part for an id, and
 * response parsing.
 */
using System.Text;
using RalleNix.Server;
using RalleNix.Server.Supercall;

namespace RalleNix.Interfaces
{
    public interface ISupportSupercall
    {
        string GetDesc();
        string GetCommand();
        void ConstructURL(int id, System.Text.StringBuilder sbURL);
        bool ProcessResponse(string data, ProxyServerBase psBase);

    }


}

// STAND-IN for the device's CAB installer, which installs the upgrade package that
// PageOne.Upgrades.UpgradeManager.StartInstallUpgrade opens with Process.Start. A device CAB can't be had and
// Mono opens no .cab (its shell never reaches a file-type handler), but it runs a managed program handed to
// Process.Start whatever the file's name: the content server replacement serves this program as the package
// (Server.Upgrade.cs), so opening the download runs it. It installs nothing: it records the package it was
// opened as in installs.txt beside it.
using System;
using System.IO;
using System.Reflection;

namespace CabInstaller
{
    static class Program
    {
        static void Main()
        {
            string package = Assembly.GetEntryAssembly().Location;
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(package), "installs.txt"), package + Environment.NewLine);
        }
    }
}

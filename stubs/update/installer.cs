// Stand-in for the installer that the maker's update server serves (not part of
// VocaBoek): writes the arguments it got to installer-args.txt beside itself and exits.
using System;
using System.IO;

static class Installer
{
    static void Main(string[] args)
    {
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "installer-args.txt"), string.Join(" ", args));
    }
}

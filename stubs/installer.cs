// Stand-in for an update's installer, served for download by the web service stand-in: it
// records that it ran, with the name it was started under, as a line in installs.log in the
// folder $STUBS_OUT.
using System;
using System.IO;

class Installer
{
    static void Main()
    {
        File.AppendAllText(Path.Combine(Environment.GetEnvironmentVariable("STUBS_OUT"), "installs.log"), Path.GetFileName(typeof(Installer).Assembly.Location) + "\n");
    }
}

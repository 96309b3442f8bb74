// Plain stand-in for the decoder unit (a device that can't be had): runs the unit on the address and ports its
// settings (App.config) give, until Enter is pressed.
using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace ElnoVexDecoder
{
    public static class Program
    {
        public static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            var address = IPAddress.Parse(settings["Address"] ?? "127.0.0.1");
            string root = settings["FtpRoot"];
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "ElnoVexDecoder");
            }

            using (var unit = new DecoderUnit(new IPEndPoint(address, int.Parse(settings["CommandPort"] ?? "43241")),
                new IPEndPoint(address, int.Parse(settings["FtpPort"] ?? "2121")), root))
            {
                unit.Start();
                Console.WriteLine($"Decoder stand-in: commands on {unit.CommandEndPoint}, FTP on {unit.FtpEndPoint}, files in {root}. Enter ends it.");
                Console.ReadLine();
            }
        }
    }
}

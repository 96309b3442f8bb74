// Plain stand-in for the decoder unit (a device that can't be had): runs the unit on the address and ports its
// settings (App.config, or Key=Value arguments over them) give, until Enter is pressed. Local=true (the default) is
// the local decoder that 022's LocalDecoder drives on 127.0.0.1; Local=false an enhanced decoder, which needs a lock.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;

namespace ElnoVexDecoder
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var settings = new System.Collections.Specialized.NameValueCollection(ConfigurationManager.AppSettings);
            foreach (var pair in args.Select(a => a.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
            {
                settings[pair[0]] = pair[1];
            }

            var address = IPAddress.Parse(settings["Address"] ?? "127.0.0.1");
            string root = settings["FtpRoot"];
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "ElnoVexDecoder");
            }

            using (var unit = new DecoderUnit(new IPEndPoint(address, int.Parse(settings["CommandPort"] ?? "43241")),
                new IPEndPoint(address, int.Parse(settings["FtpPort"] ?? "21")), root) { Local = bool.Parse(settings["Local"] ?? "true"), ApiVersion = settings["ApiVersion"] ?? "2:5" })
            {
                unit.Start();
                Console.WriteLine($"Decoder stand-in ({(unit.Local ? "local" : "enhanced")}): commands on {unit.CommandEndPoint}, FTP on {unit.FtpEndPoint}, files in {root}. Enter ends it.");
                Console.ReadLine();
            }
        }
    }
}

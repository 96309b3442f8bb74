// Plain stand-in for the FTP server of the decoder unit: one folder, the user "phoenix" with the password the client
// set over the command port, passive- and active-mode (PORT) transfers of whole files, listings, folders. Enough for
// firmware upload, system-log and snapshot download.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ElnoVexDecoder
{
    public sealed class FtpServer : IDisposable
    {
        public const string User = "phoenix";

        private readonly TcpListener _listener;
        private readonly string _root;
        private readonly Func<string> _password;
        private volatile bool _stopped;

        public FtpServer(IPEndPoint endPoint, string root, Func<string> password)
        {
            this._listener = new TcpListener(endPoint);
            this._root = Path.GetFullPath(root);
            this._password = password;
        }

        public IPEndPoint EndPoint => (IPEndPoint)this._listener.LocalEndpoint;

        public void Start()
        {
            this._listener.Start();
            new Thread(() =>
            {
                while (!this._stopped)
                {
                    try
                    {
                        var client = this._listener.AcceptTcpClient();
                        new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
                    }
                    catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                    {
                        return;
                    }
                }
            }) { IsBackground = true, Name = "decoder stand-in FTP" }.Start();
        }

        public void Dispose()
        {
            this._stopped = true;
            this._listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                string user = null, cwd = "/";
                bool loggedIn = false;
                TcpListener passive = null;
                IPEndPoint active = null;
                writer.WriteLine("220 decoder stand-in FTP");
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int space = line.IndexOf(' ');
                        string cmd = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                        string arg = space < 0 ? "" : line.Substring(space + 1);
                        if (!loggedIn && cmd != "USER" && cmd != "PASS" && cmd != "QUIT")
                        {
                            writer.WriteLine("530 Not logged in.");
                            continue;
                        }

                        switch (cmd)
                        {
                            case "USER":
                                user = arg;
                                writer.WriteLine("331 Password required.");
                                break;
                            case "PASS":
                                string password = this._password();
                                loggedIn = user == User && password != null && arg == password;
                                writer.WriteLine(loggedIn ? "230 Logged in." : "530 Login incorrect.");
                                break;
                            case "SYST":
                                writer.WriteLine("215 UNIX Type: L8");
                                break;
                            case "PWD":
                                writer.WriteLine($"257 \"{cwd}\"");
                                break;
                            case "CWD":
                                string dir = Combine(cwd, arg);
                                if (Directory.Exists(this.Local(dir)))
                                {
                                    cwd = dir;
                                    writer.WriteLine("250 OK.");
                                }
                                else
                                {
                                    writer.WriteLine("550 No such folder.");
                                }

                                break;
                            case "TYPE":
                            case "OPTS":
                            case "NOOP":
                                writer.WriteLine("200 OK.");
                                break;
                            case "PASV":
                                passive?.Stop();
                                passive = new TcpListener(this.EndPoint.Address, 0);
                                passive.Start();
                                int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                                string ip = string.Join(",", this.EndPoint.Address.GetAddressBytes());
                                writer.WriteLine($"227 Entering Passive Mode ({ip},{port >> 8},{port & 0xFF}).");
                                break;
                            case "PORT":
                                // h1,h2,h3,h4,p1,p2: the client's address and port for the next transfer's data connection.
                                var port6 = arg.Split(',');
                                if (port6.Length != 6 || !port6.All(b => byte.TryParse(b, out _)))
                                {
                                    writer.WriteLine("501 Bad address.");
                                    break;
                                }

                                var bytes = port6.Select(byte.Parse).ToArray();
                                active = new IPEndPoint(new IPAddress(bytes.Take(4).ToArray()), bytes[4] << 8 | bytes[5]);
                                writer.WriteLine("200 PORT OK.");
                                break;
                            case "RMD":
                                string removed = this.Local(Combine(cwd, arg));
                                if (Directory.Exists(removed) && removed != this._root)
                                {
                                    Directory.Delete(removed, true);
                                    writer.WriteLine("250 Removed.");
                                }
                                else
                                {
                                    writer.WriteLine("550 No such folder.");
                                }

                                break;
                            case "SIZE":
                                string sized = this.Local(Combine(cwd, arg));
                                writer.WriteLine(File.Exists(sized) ? $"213 {new FileInfo(sized).Length}" : "550 No such file.");
                                break;
                            case "MKD":
                                Directory.CreateDirectory(this.Local(Combine(cwd, arg)));
                                writer.WriteLine($"257 \"{Combine(cwd, arg)}\" created.");
                                break;
                            case "DELE":
                                string deleted = this.Local(Combine(cwd, arg));
                                if (File.Exists(deleted))
                                {
                                    File.Delete(deleted);
                                    writer.WriteLine("250 Deleted.");
                                }
                                else
                                {
                                    writer.WriteLine("550 No such file.");
                                }

                                break;
                            case "LIST":
                            case "NLST":
                                string listed = this.Local(Combine(cwd, arg.StartsWith("-") ? "" : arg));
                                if (!Directory.Exists(listed))
                                {
                                    writer.WriteLine("550 No such folder.");
                                    break;
                                }

                                var names = Directory.GetFileSystemEntries(listed).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal);
                                this.Transfer(writer, passive, active, data =>
                                {
                                    var text = string.Concat(names.Select(n => n + "\r\n"));
                                    var bytes = Encoding.UTF8.GetBytes(text);
                                    data.Write(bytes, 0, bytes.Length);
                                });
                                passive = null;
                                active = null;
                                break;
                            case "RETR":
                                string source = this.Local(Combine(cwd, arg));
                                if (!File.Exists(source))
                                {
                                    writer.WriteLine("550 No such file.");
                                    break;
                                }

                                this.Transfer(writer, passive, active, data =>
                                {
                                    using (var file = File.OpenRead(source))
                                    {
                                        file.CopyTo(data);
                                    }
                                });
                                passive = null;
                                active = null;
                                break;
                            case "STOR":
                                string target = this.Local(Combine(cwd, arg));
                                Directory.CreateDirectory(Path.GetDirectoryName(target));
                                this.Transfer(writer, passive, active, data =>
                                {
                                    using (var file = File.Create(target))
                                    {
                                        data.CopyTo(file);
                                    }
                                });
                                passive = null;
                                active = null;
                                break;
                            case "QUIT":
                                writer.WriteLine("221 Bye.");
                                return;
                            default:
                                writer.WriteLine("502 Not implemented.");
                                break;
                        }
                    }
                }
                catch (IOException)
                {
                }
                finally
                {
                    passive?.Stop();
                }
            }
        }

        private void Transfer(StreamWriter writer, TcpListener passive, IPEndPoint active, Action<Stream> copy)
        {
            if (passive == null && active == null)
            {
                writer.WriteLine("425 Use PASV or PORT first.");
                return;
            }

            writer.WriteLine("150 Opening data connection.");
            // An active-mode data connection comes from the server's own address, where the client checks it comes from.
            using (var data = passive != null ? passive.AcceptTcpClient() : new TcpClient(new IPEndPoint(this.EndPoint.Address, 0)))
            {
                if (passive == null)
                {
                    data.Connect(active);
                }

                copy(data.GetStream());
            }

            passive?.Stop();
            writer.WriteLine("226 Transfer complete.");
        }

        private static string Combine(string cwd, string path)
        {
            string combined = path.StartsWith("/") ? path : cwd.TrimEnd('/') + "/" + path;
            var parts = combined.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Aggregate(new System.Collections.Generic.List<string>(), (list, p) =>
                {
                    if (p == "..") { if (list.Count > 0) list.RemoveAt(list.Count - 1); }
                    else if (p != ".") list.Add(p);
                    return list;
                });
            return "/" + string.Join("/", parts);
        }

        /// <summary>The local path of an FTP path; ".." cannot leave the root (Combine drops it at the top).</summary>
        private string Local(string ftpPath) => Path.Combine(this._root, ftpPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
    }
}

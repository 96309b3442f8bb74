/*
 * Picks one of two embedded VB scripts by the first command-line argument ("1" modifies the old
 * installer, "0" rolls the changes back). It writes the chosen script to a temp .vbs file, runs it
 * hidden through cscript, waits for it to finish, then deletes the script. On Windows 10 or Server
 * 2016 it does nothing but log. Every message goes to the console and to a per-run log file, and
 * exceptions are logged rather than rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using ModifyOldInstaller.Properties;
using WindowsVersion;
using WindowsVersion.Enums;

namespace ModifyOldInstaller
{
    public class Program
    {
        /// <summary>
        /// The timestamp is fixed once, to the second, when the class initializes, so every message
        /// from one run appends to the same file.
        /// </summary>
        private static readonly string _logFilePath = Path.Combine(Path.GetTempPath(), 
            $"VideoXpert_VxOpsCenter_ModifyOldInstaller_{DateTime.Now:yyyyMMddHHmmss}.log");

        private static void Main(string[] args)
        {
            try
            {
                // The version check comes first, so on these systems a missing or invalid argument
                // is never reported.
                if (WindowsVersion.Version.GetWindowsVersion() == WindowsOsVersion.Windows10 || WindowsVersion.Version.GetWindowsVersion() == WindowsOsVersion.WindowsServer2016)
                {
                    LogMessage("We don't need to modify the old installers in Windows 10 and Windows 2016.");
                    return;
                }

                if (args.Length < 1)
                {
                    LogMessage(
                        "Need one argument to indicate whether to modify the old installer or rollback the changes. 1 to modify and 0 to rollback.");
                    return;
                }
                // The match is an exact string comparison, so values such as " 1" or "01" fall
                // through to the invalid-argument branch.
                if (args[0] == "1")
                {
                    //Extract and execute the vb script to modify the old installer according to the operating system
                    ExtractAndExecuteVbScript(Resources.ModifyOldInstaller);
                }
                else if (args[0] == "0")
                {
                    //Extract and execute the vb script to rollback the changes made to the old installers
                    ExtractAndExecuteVbScript(Resources.RollBackChangesToOldInstaller);
                }
                else
                {
                    LogMessage(
                        "Invalid argument. Please enter 1 to modify the old installer and 0 to rollback the changes made to the old installer");
                }
            }
            catch (Exception e)
            {
                LogMessage(e.ToString());
            }
        }

        private static void ExtractAndExecuteVbScript(string vbScript)
        {
            try
            {
                // GetTempFileName creates an empty .tmp file, and the .vbs path derived from it is
                // a separate file, which is why the finally block deletes both.
                var tempScript = Path.GetTempFileName().Replace(".tmp", ".vbs");
                File.WriteAllText(tempScript, vbScript);

                LogMessage($"Path for vb script: {tempScript}");
                // This check only logs and then continues on to run the script.
                if (!File.Exists(tempScript))
                {
                    LogMessage($"Can't find script in path {tempScript}");
                }
                var process = new Process();
                try
                {
                    process.StartInfo.FileName = "cscript";
                    // //B runs cscript in batch mode, suppressing script errors and prompts so
                    // nothing blocks the silent setup; the path is quoted so a temp path with
                    // spaces stays a single argument.
                    process.StartInfo.Arguments = $"//B //Nologo \"{tempScript}\"";
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.Start();
                    // Waiting keeps the finally block from deleting the script while cscript may
                    // still be reading it; the exit code is not inspected.
                    process.WaitForExit();
                }
                catch (Exception ex)
                {
                    LogMessage($"Failed to run modify script. Error: {ex}");
                }
                finally
                {
                    process.Close();
                    try
                    {
                        File.Delete(tempScript);
                        File.Delete(tempScript.Replace(".vbs", ".tmp"));
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                LogMessage(e.ToString());
            }
        }

        private static void LogMessage(string message)
        {
            Console.WriteLine(message);
            // Append mode plus opening per message means each line is on disk before the next step
            // runs.
            using (var outputFile = new StreamWriter(_logFilePath, true))
            {
                outputFile.WriteLine(message);
            }
        }
    }
}

/*
 * Converts CAD files into a runtime geodatabase by running a generated Python script through the
 * ArcGIS Pro propy launcher. The constructor creates a sandbox folder, and every temporary file
 * goes into it: the project template, the script and any copied geodatabase. CreateRuntimeGdb
 * writes those files and hands the script to RunScript. RunScript captures the script's output
 * lines and exit code, and FindRuntimeGdb then searches the output folder for the result. Dispose
 * passes the sandbox to Utilities.RemoveSandbox and clears the field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Properties;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.ArcPy
{
    internal class ArcPy : IArcPy, IDisposable
    {
        /// <summary>
        /// IsInstalled and RunScript both rely on this fixed location, so ArcGIS Pro installed
        /// anywhere else reads as not installed.
        /// </summary>
        private const string PropyPath = @"C:\Program Files\ArcGIS\Pro\bin\Python\Scripts\propy.bat";

        /// <summary>
        /// Set by the first Dispose call, so any later call does nothing.
        /// </summary>
        private bool _disposing;

        private string _sandbox = null;

        

        public ArcPy()
        {
            _sandbox = Utilities.CreateSandBox();
        }

        public bool IsInstalled()
        {
            return File.Exists(PropyPath);
        }
        

        public async Task<PyResult> CreateRuntimeGdb(IEnumerable<string> cadFiles)
        {
            Log.Info("==CreateRuntimeGdb==");
            
            // Write the arcproj to filesystem
            var aprx = Utilities.GetTempFile(_sandbox, ".aprx");
            File.WriteAllBytes(aprx, Properties.Resources.ArcGisProTemplate);

            // Create the search path name
            var searchPath = Path.Combine(Path.GetDirectoryName(aprx), Utilities.UniqueFilename(string.Empty, true));
            
            // The command string will be semicolon-separated cad files
            var command = string.Join(";", cadFiles);
            
            // Get a file with the python code
            var py = string.Format(Utilities.ScriptCreateRuntimeDatabase, aprx, Utilities.UniqueFilename(string.Empty, true), command,
                Utilities.UniqueFilename(string.Empty, true), Path.GetFileName(searchPath));

            var pyFile = Utilities.GetTempFile(_sandbox, ".py");
            File.WriteAllText(pyFile, py);

            // Run the task
            var x = await RunScript(pyFile);
            // The geodatabase is searched for only when the result reports success; otherwise the
            // captured output is returned with Value untouched.
            if (x.IsSuccessful)            
            {
                x.Value = await FindRuntimeGdb(searchPath);
                
                // An error line is appended so callers can see why no path came back.
                if (string.IsNullOrWhiteSpace(x.Value))
                {
                   x.StdErr.Add($"error: {DrareDorStrings.UnableToLocateGdb}");
                }
            }

            Log.Info("==CreateRuntimeGdb Complete==");
            return x;
        }

        public Task<string> DuplicateRuntimeGdb(string runtimeGdb)
        {
            // The copy runs synchronously, so the returned task has already completed.
            return Task.FromResult(Utilities.CopyFile(_sandbox, runtimeGdb));
        }
        
        private Task<string> FindRuntimeGdb(string searchPath)
        {
            Log.Info("==FindRuntimeGdb==");

            var output = string.Empty;            
            // Subfolders are searched too, and the first path in GetFiles order wins if the script
            // left several geodatabases.
            var gdbs = Directory.GetFiles(searchPath, "*.geodatabase", SearchOption.AllDirectories).ToList();
            output = gdbs.FirstOrDefault();
            
            // FirstOrDefault yields null when nothing matches, so the value is normalised to empty
            // for callers that test with IsNullOrWhiteSpace.
            if (output == null)
            {
                output = string.Empty;
            }
            
            Log.Info("==FindRuntimeGdb Complete==");
            return Task.FromResult(output);
        }

        private async Task<PyResult> RunScript(string scriptPath)
        {
            var output = new PyResult();
            var scriptFileName = Path.GetFileName(scriptPath);
            Log.Info($"Running: {scriptFileName}");

            using (var proc = new System.Diagnostics.Process())
            {
                // These handlers run on pool threads as lines arrive, and each line is appended to
                // the shared result.
                proc.OutputDataReceived += (s, e) =>
                {
                    output.StdOut.Add(e.Data);
                    Log.Info($"StdOut: {e.Data}");
                };
                proc.ErrorDataReceived += (s, e) =>
                {
                    output.StdErr.Add(e.Data);
                    Log.Info($"StdErr: {e.Data}");
                };

                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.RedirectStandardInput = true;
                
                proc.EnableRaisingEvents = true;
                // Redirecting the streams is only allowed when UseShellExecute is false.
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;

                // Both paths are quoted because they may contain spaces, as the install path does.
                proc.StartInfo.FileName = $"\"{PropyPath}\"";
                proc.StartInfo.Arguments = $"\"{scriptPath}\"";

                proc.Start();

                // Asynchronous reading can only start after Start. Draining both streams keeps the
                // child from blocking on a full pipe.
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();

                // Waiting on a pool thread keeps the caller's thread free. The parameterless
                // WaitForExit also waits for the redirected streams to end, so both lists are
                // complete before ExitCode is read.
                await Task.Run(() => { proc.WaitForExit(); });
                output.ExitCode = proc.ExitCode;
            }

            Log.Info($"Complete: {scriptFileName}");
            return output;
        }


        protected virtual void Dispose(bool disposing)
        {
            if (!_disposing)
            {
                // The sandbox is removed only on an explicit Dispose call, not when disposing is
                // false.
                if (disposing)
                {
                    Utilities.RemoveSandbox(_sandbox);
                    _sandbox = string.Empty;
                }

                _disposing = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}

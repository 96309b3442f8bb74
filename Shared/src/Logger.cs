/*
 * Appends messages as lines to a file through one writer that stays open until Dispose releases
 * it.
 */
using System;
using System.IO;

namespace Shared
{
    public class Logger : IDisposable
    {
        private readonly StreamWriter _writer;
        public Logger(string fileName)
        {
            // Passing true appends to any existing file content rather than overwriting it.
            _writer = new StreamWriter(fileName, true);
        }

        public void Log(string message)
        {
            _writer.WriteLine(message);
        }

        public void Dispose()
        {
            _writer?.Close();
            _writer?.Dispose();
        }
    }
}

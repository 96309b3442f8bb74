/*
 * Declares a contract that pairs an asynchronous Open of a file with a list of clip metadata.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dranetia.Phoenix.ExportPlayer.DataTypes;

namespace Dranetia.Phoenix.ExportPlayer.Services.FileParser.Parsers
{
    internal interface IParser
    {
        List<FileMetadata> Clips { get; }
        Task Open(FileInfo info);
    }
}

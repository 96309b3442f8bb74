/*
 * Describes one firmware package file by its name, its extension and a version parsed from the
 * name. The version is the second underscore-separated part of the name once its last four
 * characters are dropped, so fw_4.1.0-3.tgz gives 4.1.0-3. A name with no such second part yields
 * a null Version.
 */
using System;
using System.IO;

namespace Dranetia.Phoenix.UI.Tucson.Core.Update
{
	internal class FirmwareInfo
	{
		public string FileName { get; }

		public TombstoneVersion Version { get; }
		public string Extension { get; }

		public FirmwareInfo(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentNullException();
			}
			FileInfo fileInfo = new FileInfo(filePath);
			if (fileInfo == null)
			{
				throw new ArgumentOutOfRangeException(nameof(filePath), "Could not find a file with the path.");
			}
			FileName = fileInfo.Name;
			Extension = fileInfo.Extension;
			// Assumes a four-character extension such as .tgz; a name shorter than four characters
			// makes Remove throw.
			Version = ParseVersion(fileInfo.Name.Remove(fileInfo.Name.Length - 4));
		}

		private static TombstoneVersion ParseVersion(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				return null;
			}
			var splits = filePath.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
			if (splits != null && splits.Length < 2)
			{
				return null;
			}
			// TombstoneVersion throws ArgumentException when this part matches neither version
			// scheme.
			return new TombstoneVersion(splits[1]);
		}
	}
}

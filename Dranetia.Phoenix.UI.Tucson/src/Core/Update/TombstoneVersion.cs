/*
 * Parses firmware version strings in one of two schemes and orders them. A four-part
 * System.Version with a revision counts as the older scheme. A strict semantic version whose
 * prerelease starts with a commit count, optionally followed by '-' and a hash, is the new scheme.
 * Anything else throws ArgumentException. Equality and hashing use the raw string, while CompareTo
 * puts old-scheme versions before new-scheme ones and otherwise compares within the scheme.
 */
using Functional.Option;
using Dranetia.Phoenix.Common.Extensions;
using Semver;
using System;
using System.Linq;

namespace Dranetia.Phoenix.UI.Tucson.Core.Update
{
	public class TombstoneVersion :
		IEquatable<TombstoneVersion>, IComparable<TombstoneVersion>
	{
		private string RawVersion { get; }
		private bool HasPreReleaseTag { get; }

		private Option<SemVersion> NewSchemeVersion { get; }

		private Option<Version> Pre2Version { get; }

		public TombstoneVersion(string version)
		{
			if (string.IsNullOrWhiteSpace(version))
			{
				ThrowInvalidVersion();
			}

			RawVersion = version;

			Pre2Version = GetPre2Version(RawVersion);
			NewSchemeVersion = GetNewSchemeVersion(RawVersion);

			if (!Pre2Version.HasValue
				&& !NewSchemeVersion.HasValue)
			{
				ThrowInvalidVersion();
			}

			HasPreReleaseTag = NewSchemeVersion.Match(
				() => false,
				v => v.Prerelease.Contains("-"));
		}

		public override int GetHashCode()
		{
			return RawVersion.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TombstoneVersion);
		}

		public override string ToString()
		{
			return RawVersion;
		}

		public bool Equals(TombstoneVersion other)
		{
			if (other == null)
			{
				return false;
			}

			return other.RawVersion.Equals(RawVersion);
		}

		public int CompareTo(TombstoneVersion other)
		{
			// Identical raw strings compare as 0 before any parsed value is consulted.
			if (other.Equals(this))
			{
				return 0;
			}

			if (Pre2Version.HasValue != other.Pre2Version.HasValue)
			{
				return Pre2Version.HasValue ? -1 : 1;
			}

			if (Pre2Version.HasValue)
			{
				return Pre2Version.Value.CompareTo(other.Pre2Version.Value);
			}

			if (HasPreReleaseTag != other.HasPreReleaseTag)
			{
				return HasPreReleaseTag ? -1 : 1;
			}

			// New-scheme versions compare through the rebuilt SemVersion, whose prerelease holds
			// the hash and whose build metadata holds the commit count.
			return SemVersion.CompareSortOrder(NewSchemeVersion.Value, other.NewSchemeVersion.Value);
		}

		// Versions have been 2.0.X.XXX.
		private static Option<Version> GetPre2Version(string rawVersion)
		{
			if (!Version.TryParse(rawVersion, out var parsedVersion))
			{
				return Option<Version>.None;
			}

			if (parsedVersion.Revision == -1)
			{
				return Option<Version>.None;
			}

			return parsedVersion;
		}

		// Versions will be 4.X.X.X-Y-Z where X is major/minor/patch,
		// Y is the number of commits since the most recent tag (always .X.X),
		// and Z is a hash to identify the last commit.
		private static Option<SemVersion> GetNewSchemeVersion(string rawVersion)
		{
			if (!SemVersion.TryParse(rawVersion, SemVersionStyles.Strict, out var version))
			{
				return Option<SemVersion>.None;
			}

			// A semantic version without a prerelease, such as 4.1.0, is not new scheme, and it
			// also fails the old-scheme check, so the constructor throws.
			if (version.Prerelease.IsNullOrEmpty())
			{
				return Option<SemVersion>.None;
			}

			// For example, prerelease 12-abc1234 splits into the count 12 and the hash abc1234;
			// with three or more parts the hash stays empty.
			var tags = version.Prerelease.Split('-');
			var hashCode = string.Empty;
			if (tags.Length < 1)
			{
				return Option<SemVersion>.None;
			}

			if (tags.Length == 2)
			{
				hashCode = tags[1];
			}

			var numberOfCommitsSinceLastTag = -1;
			// The first part must be an integer, or else the string is not new scheme.
			if (!int.TryParse(tags[0], out numberOfCommitsSinceLastTag))
			{
				return Option<SemVersion>.None;
			}

			// The count is padded to 20 digits so that ordering it as text matches numeric order,
			// e.g. 7 becomes 00000000000000000007 and sorts before 12.
			return SemVersion.ParsedFrom(version.Major, version.Minor, version.Patch, hashCode, numberOfCommitsSinceLastTag.ToString("D20"));
		}

		private static void ThrowInvalidVersion()
		{
			throw new ArgumentException("Version does not match known scheme.");
		}
	}
}

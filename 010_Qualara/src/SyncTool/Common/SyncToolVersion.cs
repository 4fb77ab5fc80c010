using System;
using System.IO;
using System.Reflection;

namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// Identifies the exact SyncTool binary. The informational version has the form
    /// "version+commit"; without that attribute the assembly version is reported.
    /// </summary>
    public static class SyncToolVersion
    {
        private const int CommitLength = 11;

        static SyncToolVersion()
        {
            var assembly = typeof(SyncToolVersion).Assembly;
            // Falls back to the assembly version, then "unknown"; a value without '+' has no
            // commit.
            var informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                                ?? assembly.GetName().Version?.ToString() ?? "unknown";
            var separator = informational.IndexOf('+');
            Version = separator >= 0 ? informational.Substring(0, separator) : informational;
            var commit = separator >= 0 ? informational.Substring(separator + 1) : "";
            // Commit is cut to 11 characters; "1.2.3+abcdef0123456789" gives Version "1.2.3",
            // Commit "abcdef01234".
            Commit = commit.Length == 0 ? null : commit.Substring(0, System.Math.Min(commit.Length, CommitLength));
            // Location can be empty for single-file or in-memory loads, leaving BuiltAt null.
            BuiltAt = File.Exists(assembly.Location) ? File.GetLastWriteTime(assembly.Location) : (DateTime?)null;
        }

        public static string Version { get; }

        public static string Commit { get; }

        public static DateTime? BuiltAt { get; }

        /// <summary>
        /// E.g. "1.2.3+abcdef01234, built 2024-03-05 14:30"; missing parts are omitted.
        /// </summary>
        public static string Text => Version + (Commit != null ? "+" + Commit : "")
            + (BuiltAt is DateTime built ? $", built {built:yyyy-MM-dd HH:mm}" : "");

        /// <summary>
        /// Compact form for reports/filenames: the version, or for version 1.0.0 the commit,
        /// falling back to the build timestamp.
        /// </summary>
        public static string Label =>
            Version != "1.0.0" ? Version :
            Commit ?? (BuiltAt is DateTime built ? $"{built:yyyy-MM-dd HH:mm}" : Version);
    }
}

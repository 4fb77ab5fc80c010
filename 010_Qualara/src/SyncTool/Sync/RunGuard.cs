using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Sync
{
    /// <summary>
    /// Notices that a run is doing more damage than it is finishing, while there is still very
    /// little of it done.
    /// </summary>
    public sealed class RunGuard
    {
        /// <summary>
        /// Below this many rows no check stops a run.
        /// </summary>
        public const int MinRows = 1000;

        /// <summary>
        /// The share of rows failing with the same error above which the run is stopped.
        /// </summary>
        public const double SameErrorShare = 0.2;

        /// <summary>
        /// The share of rows with missing references above which the run is stopped.
        /// </summary>
        public const double MissingReferenceShare = 0.05;

        /// <summary>
        /// Matches the usual 8-4-4-4-12 hexadecimal layout in either case.
        /// </summary>
        private const string Guid =
            "[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}";

        /// <summary>
        /// Guards the counts, which may be written from parallel parts of a run.
        /// </summary>
        private readonly object _gate = new();
        private readonly Dictionary<string, int> _errorsByMessage = new(StringComparer.Ordinal);
        private readonly HashSet<string> _createdEarlier;
        private int _persisted;
        private int _errors;

        /// <summary>
        /// The rows created earlier are checked only once per run.
        /// </summary>
        private bool _createdEarlierChecked;

        public RunGuard(IEnumerable<string> createdEarlier = null, bool acceptMissingReferences = false)
        {
            // Ignoring case so that identifiers from Sapera match earlier runs whatever their
            // casing.
            _createdEarlier = new HashSet<string>(createdEarlier ?? Array.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            AcceptMissingReferences = acceptMissingReferences;
        }

        public bool AcceptMissingReferences { get; }

        public void Persisted()
        {
            lock (_gate)
            {
                _persisted++;
            }
        }

        /// <returns>A stop message once this run has shown that the data won't produce what it is written for; else <c>null</c>.</returns>
        public string Error(string message)
        {
            lock (_gate)
            {
                _errors++;

                var key = Normalize(message);
                // Counted by normalized message, so errors that differ only in ids or numbers add
                // up as one.
                var same = _errorsByMessage[key] = _errorsByMessage.GetValueOrDefault(key) + 1;
                var rows = _persisted + _errors;

                // With 1,000 rows, a stop needs more than 200 of them to have failed with the same
                // error; under 1,000 rows nothing stops.
                return rows >= MinRows && same > rows * SameErrorShare
                    ? $"Stopped: {same} of the first {rows} rows failed with the same error, so the rest would too. " +
                      $"Fix the cause, then run again (rows already created are skipped). The error: {message}"
                    : null;
            }
        }

        public string MissingReferences(int rows, int missing, string kind, string outcome)
        {
            // Over 1,000 rows, more than 5% must be missing: 51 of 1,000 stops, 50 does not.
            if (AcceptMissingReferences || rows < MinRows || missing <= rows * MissingReferenceShare)
            {
                return null;
            }

            return $"Stopped: {missing} of the first {rows} rows ({100.0 * missing / rows:N1} %) have a {kind} " +
                   $"Sapera doesn't have and would be created {outcome}. " +
                   $"Check the identifiers' format against Sapera (validate_references), ask the user what should " +
                   $"happen to them, and run with acceptMissingReferences once that is decided.";
        }

        /// <returns>
        /// A stop message when this part repeats an earlier run's rows yet finds none of them created
        /// in Sapera, so that they would be created a second time; else <c>null</c>.
        /// </returns>
        public string UnrecognisedCreatedRows(IEnumerable<string> chunk, ICollection<string> foundInSapera)
        {
            // This check is not under the lock, so it relies on being called from one thread at a
            // time.
            if (_createdEarlierChecked || _createdEarlier.Count == 0)
            {
                return null;
            }

            var repeated = chunk.Where(_createdEarlier.Contains).ToList();

            if (repeated.Count == 0)
            {
                return null;
            }

            // Set once any repeated row is seen, so a later part is never checked whether or not
            // this one stopped.
            _createdEarlierChecked = true;

            if (!repeated.Any(foundInSapera.Contains))
            {
                return $"Stopped before creating anything in this part: {repeated.Count} rows here were created by " +
                       $"an earlier run (e.g. {repeated[0]}), but the import doesn't find any of them in Sapera, so it " +
                       $"would create them twice. Find out why it doesn't recognise them before running again.";
            }

            return null;
        }

        /// <summary>
        /// Takes identifiers, quoted values and numbers out of a message, so that messages that
        /// differ only in those compare as the same.
        /// </summary>
        public static string Normalize(string message)
        {
            // Identifiers are replaced before digits, so a GUID becomes one "#" instead of many.
            var normalized = Regex.Replace(message, Guid, "#");

            // Single and double quoted values are both replaced with the same marker.
            normalized = Regex.Replace(normalized, @"'[^']*'|""[^""]*""", "'…'");

            return Regex.Replace(normalized, @"\d+", "#").Trim();
        }
    }
}

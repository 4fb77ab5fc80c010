/*
 * Describes one preference as a key, a kind and three delegates supplied at construction. A reader
 * turns an override record into an inherited flag and a value, a writer puts the inherit flag and
 * value onto a category command, and an optional source lists the offered choices. Records and
 * commands are typed as object, so the delegates deal with the concrete types. Values travel as
 * strings: Normalize gives the stored form, IsValid checks it against the kind, and Label turns it
 * into display text.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// One preference a bulk change may set, with the choices offered for it, how to read it off an
    /// override record and how to carry a new value on the category command.
    /// </summary>
    public sealed class ActorPreference
    {
        /// <summary>
        /// Null when the preference has no fixed choices; Choices then returns an empty list.
        /// </summary>
        readonly System.Func<ActorBulkCatalog, System.Func<string, string>, System.Collections.Generic.IReadOnlyList<BulkChoice>> _choices;
        readonly System.Func<object, (bool Inherited, string Value)> _read;
        readonly System.Action<object, bool, string> _write;

        internal ActorPreference(string key, ActorPreferenceKind kind,
            System.Func<object, (bool Inherited, string Value)> read,
            System.Action<object, bool, string> write,
            System.Func<ActorBulkCatalog, System.Func<string, string>, System.Collections.Generic.IReadOnlyList<BulkChoice>> choices = null)
        {
            Key = key;
            Kind = kind;
            _read = read;
            _write = write;
            _choices = choices;
        }

        public string Key { get; }

        public ActorPreferenceKind Kind { get; }

        public System.Collections.Generic.IReadOnlyList<BulkChoice> Choices(ActorBulkCatalog catalog, System.Func<string, string> text)
            => _choices?.Invoke(catalog, text) ?? System.Array.Empty<BulkChoice>();

        /// <summary>
        /// A missing override record reads as inherited with no own value, and the reader delegate
        /// is never called with null.
        /// </summary>
        internal (bool Inherited, string Value) Read(object record)
            => record == null ? (true, null) : _read(record);

        /// <summary>
        /// When inheriting, the value is forced to null, so the writer never receives an own value
        /// alongside the inherit flag.
        /// </summary>
        internal void Write(object command, bool inherit, string value)
            => _write(command, inherit, inherit ? null : value);

        /// <summary>The stored form of a typed value. Null for a blank value.</summary>
        internal string Normalize(string value)
            => string.IsNullOrWhiteSpace(value)
                ? null
                : Kind == ActorPreferenceKind.Decimal && ActorBulkCatalog.TryDecimal(value.Trim(), out var number)
                    ? ActorBulkCatalog.DecimalText(number)
                    : value.Trim();

        /// <summary>
        /// The value is normalized first. Choice needs a match on a choice Id's string form,
        /// Decimal must parse again, and YesNo accepts only the exact lowercase "yes" or "no", so
        /// "Yes" fails. Text accepts anything, even blank, and an unknown kind is invalid.
        /// </summary>
        internal bool IsValid(ActorBulkCatalog catalog, string value, System.Func<string, string> text)
        {
            var normalized = Normalize(value);
            return Kind switch
            {
                ActorPreferenceKind.Choice => normalized != null &&
                    Choices(catalog, text).Any(it => it.Id.ToString() == normalized),
                ActorPreferenceKind.Decimal => normalized != null && ActorBulkCatalog.TryDecimal(normalized, out _),
                ActorPreferenceKind.YesNo => normalized == "yes" || normalized == "no",
                ActorPreferenceKind.Text => true,
                _ => false
            };
        }

        /// <summary>
        /// Null shows a dash. A choice value with no matching entry shows as "#" plus the value,
        /// for example "#42". Yes/no values go through the text lookup, and all other kinds show as
        /// stored.
        /// </summary>
        public string Label(ActorBulkCatalog catalog, string value, System.Func<string, string> text)
        {
            if (value == null)
            {
                return "–";
            }
            return Kind switch
            {
                ActorPreferenceKind.Choice => Choices(catalog, text).FirstOrDefault(it => it.Id.ToString() == value)?.DisplayName ?? "#" + value,
                ActorPreferenceKind.YesNo => text(value == "yes" ? "BulkYes" : "BulkNo"),
                _ => value
            };
        }
    }
}

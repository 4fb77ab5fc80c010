/*
 * Column names for a customer contact person import. Each value is built with nameof, so the text
 * always equals the constant name.
 */
#nullable enable
using System.Text.Json;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction
{
    public static class CustomerContactPersonsSupportedColumns
    {
        public const string CustomerIdentifier = nameof(CustomerIdentifier);
        public const string ContactPersonIdentifier = nameof(ContactPersonIdentifier);
        public const string FirstName = nameof(FirstName);
        public const string LastName = nameof(LastName);
        public const string Name = nameof(Name);
        public const string Email = nameof(Email);
        public const string Phone = nameof(Phone);
        public const string Mobile = nameof(Mobile);
        /// <summary>
        /// NewContactPersons and ContactPersonUpdates are plural names listed beside the
        /// single-field columns, so they are separate entries rather than fields of one contact
        /// person.
        /// </summary>
        public const string NewContactPersons = nameof(NewContactPersons);
        public const string ContactPersonUpdates = nameof(ContactPersonUpdates);
    }
}

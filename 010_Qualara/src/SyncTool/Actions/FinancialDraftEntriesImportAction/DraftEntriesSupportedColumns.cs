/*
 * Column names for a financial draft entries import. Each is made with nameof, so the text always
 * equals the constant name.
 */
#nullable enable
using System.Data;
using System.Text.Json;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction
{
    /// <summary>
    /// Column names that can show up in a CSV / Excel / DataTable input for
    /// the financial draft entries import.
    /// </summary>
    public static class DraftEntriesSupportedColumns
    {
        // Row identifier.
        public const string Id = nameof(Id);
        public const string FinancialDate = nameof(FinancialDate);
        public const string DueDate = nameof(DueDate);
        /// <summary>
        /// These names end in No, while FinancialAppendixAttachmentColumns uses AppendixNumber and
        /// AltAppendixNumber. The texts differ, so a header written for one import does not match
        /// the other's constant.
        /// </summary>
        public const string AppendixNo = nameof(AppendixNo);
        public const string AltAppendixNo = nameof(AltAppendixNo);
        public const string Description = nameof(Description);
        public const string Amount = nameof(Amount);
        /// <summary>
        /// Kind, ClosingEntryKind and ProductInstanceEntryKind are three separate columns with
        /// different texts, so matching on "Kind" alone finds only the first.
        /// </summary>
        public const string Kind = nameof(Kind);
        public const string AccountNumber = nameof(AccountNumber);
        public const string ActorIdentifier = nameof(ActorIdentifier);
        public const string ContraAccount = nameof(ContraAccount);
        public const string OrganizationalUnit = nameof(OrganizationalUnit);
        public const string VatType = nameof(VatType);
        public const string ClosingEntryKind = nameof(ClosingEntryKind);
        public const string ProductInstance = nameof(ProductInstance);
        public const string ProductInstanceEntryKind = nameof(ProductInstanceEntryKind);
        public const string InvoiceIdentifier = nameof(InvoiceIdentifier);
    }
}

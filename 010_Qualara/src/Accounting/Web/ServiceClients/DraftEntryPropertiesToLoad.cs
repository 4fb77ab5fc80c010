/*
 * Bit flags that name the related data to load with a draft entry. Each member is a different
 * power of two, so any set can be combined with |, for example Draft | VatType gives 384.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    [Flags]
    public enum DraftEntryPropertiesToLoad
    {
        None = 0,
        MetadataRecord = 1,
        Appendix = 2,
        AppendixDraft = 4,
        EntryType = 8,
        Accounts = 16,
        AccountsVatType = 32,
        SourceFinancialAccount = 64,
        VatType = 128,
        Draft = 256,
        FinancialEntries = 512,
        PlannedSettlements = 1024,
        Reasons = 2048,
        BookingOperation = 4096,
        AppendixExternalReference = 8192 //references from BCMicrosoftCloud
    }
}

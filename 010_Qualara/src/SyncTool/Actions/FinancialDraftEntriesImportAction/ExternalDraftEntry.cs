/*
 * Carries one draft financial entry as public mutable fields with no logic or validation, where
 * nullable types mark values that may be absent.
 */
using System;

namespace Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction;

public class ExternalDraftEntry
{
    public int AccountNumber;
    public string ActorIdentifier;
    public string AltAppendixNo;
    public decimal Amount;
    public int? AppendixNo;
    public int? ContraAccountNumber;
    public string Description;
    /// <summary>
    /// Unlike FinancialDate, this value keeps a UTC offset.
    /// </summary>
    public DateTimeOffset? DueDate;
    public DateTime FinancialDate;
    public int Id;
    public string Kind;
    public string OrganizationalUnit;
    public string VatType;
    public string? ClosingEntryKind;
    public string? ProductInstance;
    public string? ProductInstanceEntryKind;
    public string InvoiceIdentifier;
}

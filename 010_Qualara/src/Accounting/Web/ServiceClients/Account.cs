/*
 * Plain data classes for account values: an attachment record, balance figures, the input for
 * creating an account, and counts of entries. None has methods; they only carry settable
 * properties.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The debugger shows an attachment by its Id alone, so the other fields must be expanded to be
/// seen.
/// </summary>
[DebuggerDisplay("AccountAttachment Id={Id}")]
public class AccountAttachment
{
	public int AccountId { get; set; }
	public ModificationInfo? CreatedInfo { get; set; }
	/// <summary>
	/// FileName and Title are required members, so every object initializer that creates an
	/// attachment must set both. The nullable fields may stay null.
	/// </summary>
	public required string FileName { get; set; }
	public int Id { get; set; }
	public int MediaItemId { get; set; }
	public string? MimeType { get; set; }
	public required string Title { get; set; }
	public ModificationInfo? UpdatedInfo { get; set; }
}

public class AccountBalanceData
{
	public decimal Amount { get; set; }
	public decimal Balance { get; set; }
	public decimal BudgetBalance { get; set; }
	public decimal BudgetRatioPercentage { get; set; }
	public decimal Credit {get;set;}
	public decimal Debit { get; set; }
	public decimal Primo { get; set; }
}

public class AccountCreateSource
{
	public Optional<FinancialAccountCreateDetails> FinancialAccountCreateDetails { get; set; }
	public int StandardAccountId { get; set; }
}

public class AccountEntriesInfo
{
	public decimal BookedAmount { get; set; }
	public int NotBookedDraftEntriesCount { get; set; }
}

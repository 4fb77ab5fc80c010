/*
 * Adds bank details, creditor category and default cost account and text to the shared external
 * base.
 */
namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public class ExternalSupplier : ExternalCustomerOrSupplierBase
{
	public string? BankAccountNumber { get; set; }
	public string? BankRegistrationNumber { get; set; }
	/// <summary>
	/// Kept apart from the domestic account and registration numbers above.
	/// </summary>
	public string? Iban { get; set; }
	public string? Bic { get; set; }
	public string? BankAccountCurrency { get; set; }
	public string? CreditorCategory { get; set; }
	public int? DefaultCostAccountNumber { get; set; }
	public string? DefaultCostText { get; set; }
}

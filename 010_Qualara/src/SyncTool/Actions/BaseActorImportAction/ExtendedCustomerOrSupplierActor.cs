/*
 * Holds the bank, category and payment-terms fields shared by customers and suppliers, on top of
 * the wrapped Actor.
 */
namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public class ExtendedCustomerOrSupplierActor : ExtendedActor
{
	public string? BankAccountNumber { get; set; }
	public string? BankRegistrationNumber { get; set; }
	public string? Category { get; set; }
	public string? PaymentTerms { get; set; }
}

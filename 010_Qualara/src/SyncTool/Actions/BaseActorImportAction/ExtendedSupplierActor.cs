/*
 * Adds a supplier's default cost account number and text to the shared fields.
 */
namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public class ExtendedSupplierActor : ExtendedCustomerOrSupplierActor
{
	public int? DefaultCostAccount { get; set; }
	public string? DefaultCostText { get; set; }
}

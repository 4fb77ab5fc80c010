/*
 * Adds a default price type to the shared customer-or-supplier actor fields.
 */
namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public class ExtendedCustomerActor : ExtendedCustomerOrSupplierActor
{
	public string? DefaultPriceType { get; set; }
}

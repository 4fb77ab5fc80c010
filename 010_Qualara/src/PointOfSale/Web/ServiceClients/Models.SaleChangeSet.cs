/*
 * Partial update for a sale. Every member is Optional, so a change set carries only what it
 * changes, with nested change sets for items, payments, charges and return items.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleChangeSet
{
	public Optional<string> AuxiliaryEmail { get; set; }

	public Optional<IReadOnlyList<CreateSaleConvertSourceModel>> CreateSaleConversionSourceModels { get; set; }

	public Optional<SaleGeneralDataChangeSet> GeneralData { get; set; }

	public Optional<bool> IsPrintAsInvoicePreferred { get; set; }

	public Optional<bool> IsPrintReceiptPrefferred { get; set; }

	public Optional<bool> IsSendInvoiceEmailPreferred { get; set; }

	public Optional<SaleItemsChangeSet> Items { get; set; }

	public Optional<PaymentsChangeSet> Payments { get; set; }

	public Optional<SaleReferencedChargesChangeSet> ReferencedCharges { get; set; }

	public Optional<SaleReturnItemsChangeSet> ReturnItems { get; set; }

	/// <summary>
	/// Optional&lt;int?&gt; lets a change set the selected report to an explicit null, which is
	/// distinct from leaving it out.
	/// </summary>
	public Optional<int?> UserSelectedReportId { get; set; }
}

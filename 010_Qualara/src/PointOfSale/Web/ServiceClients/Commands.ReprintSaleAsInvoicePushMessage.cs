/*
 * Push payload for an invoice reprint. PrintContext must be set on creation, while the other two
 * members start null until assigned.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSaleAsInvoiceMessagePayload : IPushMessagePayload
{
	public required SaleReportPrintContext PrintContext { get; set; }

	public PrintSaleAsInvoiceInfo PrintSaleAsInvoiceInfo { get; set; } = null!;

	public IReadOnlyList<SaleInvoicePrintInfo> SaleReferencedChargePrintInfos { get; set; } = null!;
}

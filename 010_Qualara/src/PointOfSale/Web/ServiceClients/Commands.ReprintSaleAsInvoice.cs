/*
 * Command to reprint a sale as an invoice on an agent profile, using a given report. The
 * sale-report flag and the referenced charge ids are Optional and may be omitted.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSaleAsInvoiceCommand : ICommand
{
	public required int AgentProfileId { get; set; }

	public Optional<bool> PrintSaleReport { get; set; }

	public Optional<IReadOnlyList<int>> ReferencedChargeIds { get; set; }

	public required int ReportId { get; set; }

	public required int SaleId { get; set; }
}

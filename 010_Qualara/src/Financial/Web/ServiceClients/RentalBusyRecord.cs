/*
 * Describes one busy interval running from From to To, tying together a customer, a product
 * instance and a financial entity reference.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class RentalBusyRecord
{
	public EntityDescriptor Customer { get; set; }
	public FinancialEntityReference EntityReference { get; set; }
	public DateTimeOffset From { get; set; }
	public InstanceDescriptor Instance { get; set; }
	public DateTimeOffset To { get; set; }
}

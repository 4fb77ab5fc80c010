/*
 * Describes one email recipient: an optional actor id, an optional address and an optional
 * EmailKind, plus a name that is declared non-nullable. SaleReportPreferencesModel collects these
 * in lists.
 */
using Qualara.Core.Contract.Api.Emails;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleEmailRecipient {
    public int? ActorId { get; set; }
    public string? Email { get; set; }
    public EmailKind? EmailKind { get; set; }
    public string Name { get; set; }

    public SaleEmailRecipient() { }

}

/*
 * Command that cancels the latest card transaction for a profile; both the profile id and the
 * security code are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CancelLatestCardTransactionCommand : ICommand, IRequest, IPolymorphicModel
{
    public required int ProfileId { get; set; }
    public required string SecurityCode { get; set; }
}

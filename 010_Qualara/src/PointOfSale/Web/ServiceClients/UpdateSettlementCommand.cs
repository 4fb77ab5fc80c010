/*
 * A command that updates a settlement. Unlike the plain ICommand types, it declares a result: a
 * CommandResult carrying an UpdateSettlementResultCode. Only SettlementId and UserData are
 * required, and the other three properties are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class UpdateSettlementCommand : ICommandWithResult<CommandResult<UpdateSettlementResultCode>>
{
    public Optional<string> AccountingDraftIdentifier { get; set; }
    public Optional<string> Description { get; set; }
    public required int SettlementId { get; set; }
    public Optional<bool> UpdateSettlementDate { get; set; }
    public required SettlementUserData UserData { get; set; }
}

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command that starts a customer import and has no required member. Both flags are
/// Optional&lt;bool&gt;, so each can be left unassigned.
/// </summary>
public class StartBillwerkCustomersImportCommand : ICommand
{
    public Optional<bool> IsSequentialSyncConfirmed { get; set; }
    public Optional<bool> TakeOverImmediately { get; set; }
}

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteEmptiedBillwerkPlansCommand : ICommand
{
}

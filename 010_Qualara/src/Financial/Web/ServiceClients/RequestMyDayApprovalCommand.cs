/*
 * Command with a required user id and a required DateTimeOffset upper bound, UpTo.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RequestMyDayApprovalCommand : ICommand
{
    public required DateTimeOffset UpTo { get; set; }

    public required int UserId { get; set; }
}

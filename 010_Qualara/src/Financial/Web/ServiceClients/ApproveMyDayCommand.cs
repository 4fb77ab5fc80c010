/*
 * Command naming a user and a cutoff DateTimeOffset, both required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ApproveMyDayCommand : ICommand, IRequest
    {
        public required DateTimeOffset UpTo { get; set; }
        public required int UserId { get; set; }
    }
}

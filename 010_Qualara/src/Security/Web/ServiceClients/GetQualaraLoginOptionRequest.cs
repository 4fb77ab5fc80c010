using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Gets one Qualara login option by its id.
    /// </summary>
    public class GetQualaraLoginOptionRequest :
        IRequest
    {
        public required int Id
        {
            get;
            set;
        }
    }
}

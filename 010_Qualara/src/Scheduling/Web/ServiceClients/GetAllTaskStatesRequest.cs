using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
///     Retrieve all task states
/// </summary>
public class GetAllTaskStatesRequest : IRequest
{
}

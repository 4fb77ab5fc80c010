using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Request to get all entity note folders.</summary>

public class GetAllEntityNoteFoldersRequest : IRequest
{
}

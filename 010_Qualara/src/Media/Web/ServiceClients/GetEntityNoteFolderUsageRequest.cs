using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Request to get count of usage for specific note folder.</summary>
public class GetEntityNoteFolderUsageRequest : IRequest
{
  /// <summary>Get or set the EntityNoteFolderId.</summary>
  public required int EntityNoteFolderId { get; set; }
}

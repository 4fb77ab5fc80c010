/*
 * Success, or a refusal because the tag has children or is a system tag.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public enum DeleteTagResultKind
{
    Success = 1,
    HasChildren = 2,
    IsSystem = 3
}

/*
 * Success or AlreadyExists. Zero, the default, names neither outcome.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public enum CreateTagResultKind
{
    Success = 1,
    AlreadyExists = 2
}

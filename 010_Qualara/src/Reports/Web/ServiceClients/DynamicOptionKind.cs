/*
 * Int or String option kinds. Zero, the default, names neither kind.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public enum DynamicOptionKind
{
    Int = 1,

    String = 2
}

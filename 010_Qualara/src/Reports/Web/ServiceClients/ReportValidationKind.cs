/*
 * Outcome of report validation. Values start at 1, so the default 0 is neither outcome.
 */
#nullable enable
using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Reports.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum ReportValidationKind
    {
        Ok = 1,
        ValidationFailed = 2,
    }
}

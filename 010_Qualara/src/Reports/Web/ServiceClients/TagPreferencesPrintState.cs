/*
 * Print state of tag preferences, with values 1 and 3 only.
 */
#nullable enable
using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Reports.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum TagPreferencesPrintState
    {
        Ok = 1,
        IncorrectPrintersSetup = 3,
    }
}

/*
 * Whether tag preferences are set, empty or not defined, numbered from 1.
 */
#nullable enable
using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Reports.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum TagPreferencesState
    {
        Ok = 1,
        Empty = 2,
        NotDefined = 3,
    }
}

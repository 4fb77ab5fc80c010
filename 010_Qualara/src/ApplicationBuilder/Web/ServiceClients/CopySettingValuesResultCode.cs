/*
 * Success is 1, and the two others name a missing source or destination value type.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum CopySettingValuesResultCode
    {
        Success = 1,
        SourceSettingValueTypeNotExists = 2,
        DestinationSettingValueTypeNotExists = 3,
    }
}

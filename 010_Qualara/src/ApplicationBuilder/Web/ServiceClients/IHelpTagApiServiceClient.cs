/*
 * Synchronous help-tag contract with one lookup, which takes a system-name request and returns a
 * GetResult of HelpTag.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IHelpTagApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetResult<HelpTag>> GetHelpTagBySystemName(GetHelpTagBySystemNameRequest request);
    }
}

/*
 * Adds an awaitable read of the mobile settings alongside the inherited blocking read, using the
 * same request and response types.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ISaperaMobileSettingsApiServiceAsyncClient : ISaperaMobileSettingsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<SaperaMobileSettings>> GetSaperaMobileSettingsAsync(GetSaperaMobileSettingsRequest request);
}

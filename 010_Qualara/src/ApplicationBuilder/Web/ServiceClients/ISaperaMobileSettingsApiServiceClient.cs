/*
 * Holds a single blocking read that returns the settings object directly inside a Response, with
 * no GetResult around it.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ISaperaMobileSettingsApiServiceClient
{
    [MustUseReturnValue]
    Response<SaperaMobileSettings> GetSaperaMobileSettings(GetSaperaMobileSettingsRequest request);
}

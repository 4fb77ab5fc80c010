using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Applies changes to the <see cref="VippsAgreement.ApiKeys"/> property
/// </summary>
public class ChangeVipssAgreementApiKeysModelUpdate : IModelUpdateContract<VippsAgreement>
{
    /// <summary>
    /// Contains a new version of API keys
    /// </summary>
    public required VippsApiKeys ApiKeys { get; set; }
}

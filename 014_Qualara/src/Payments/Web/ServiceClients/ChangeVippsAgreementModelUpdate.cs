using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Applies changes to the <see cref="VippsAgreement"/> properties
/// </summary>
public class ChangeVippsAgreementModelUpdate : IModelUpdateContract<VippsAgreement>
{
    /// <summary>
    /// When not null, changes <see cref="VippsAgreement.DisplayName"/>
    /// </summary>
    public Optional<string> DisplayName { get; set; }
}

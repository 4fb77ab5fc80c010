using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Applies changes to the <see cref="VippsSalesUnit"/> properties
/// </summary>
public class ChangeVippsSalesUnitUpdate : IModelUpdateContract<VippsSalesUnit>
{
    /// <summary>
    /// When not null, changes <see cref="VippsSalesUnit.DisplayName"/>
    /// </summary>
    public Optional<string> DisplayName { get; set; }
}

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// A DisplayName that is not given leaves the current name unchanged.
/// </summary>
public class ChangePowerBiReportModelUpdate
    : IModelUpdateContract<PowerBiReport>
{
    /// <summary>
    /// If given, the new display name.
    /// </summary>
    public Optional<string> DisplayName { get; set; }
}

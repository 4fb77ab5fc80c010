/*
 * Partial update of a loyalty program's display name, system name and date range. The dates wrap
 * DateTimeOffset?, so a set date may itself be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeLoyaltyProgramModelUpdate : IModelUpdateContract<LoyaltyProgram>
{
    public Optional<string> DisplayName { get; set; }

    public Optional<DateTimeOffset?> FromDate { get; set; }

    public Optional<string> SystemName { get; set; }

    public Optional<DateTimeOffset?> ToDate { get; set; }
}

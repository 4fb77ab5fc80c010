/*
 * Update contract for a Limit. Each of its three fields is wrapped in Optional on its own.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateLimitModelUpdate : IModelUpdateContract<Limit>
{
    public Optional<PercentOrFixed> Amount { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<UserOrGroup> UserOrGroup { get; set; }
}

/*
 * Update for an AccountGroup's resource in one culture. The culture name and the display name must
 * both be set when the object is created.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountGroupResourceModelUpdate : IModelUpdateContract<AccountGroup>, IModelUpdate {
    public required string CultureName { get; set; }
    public required string DisplayName { get; set; }
}

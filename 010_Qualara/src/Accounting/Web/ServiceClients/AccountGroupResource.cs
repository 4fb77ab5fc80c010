/*
 * Per-culture resource of an account group. The required modifier makes every object initializer
 * set DisplayName, even though the constructor is empty.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AccountGroupResource Id={Id}")]
public class AccountGroupResource : ResourceBase<AccountGroupResource> {
    public required string DisplayName { get; set; }

    public AccountGroupResource() {
    }
}

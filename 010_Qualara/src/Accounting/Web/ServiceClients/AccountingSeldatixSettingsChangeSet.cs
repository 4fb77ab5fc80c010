/*
 * Change set for AccountingSeldatixSettings with the same six members. Each member is wrapped in
 * Optional, so every setting is carried separately from the others.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingSeldatixSettingsChangeSet {
    public Optional<string> DefaultEntryTypeName { get; set; }
    public Optional<string> DraftName { get; set; }
    public Optional<string> Password { get; set; }
    public Optional<string> TenantId { get; set; }
    public Optional<string> Url { get; set; }
    public Optional<string> UserId { get; set; }
}

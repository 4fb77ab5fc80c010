/*
 * Connection settings for Seldatix: URL, tenant id, user id and password as plain strings, plus
 * the default entry type name and draft name.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingSeldatixSettings {
    public string DefaultEntryTypeName { get; set; }
    public string DraftName { get; set; }
    public string Password { get; set; }
    public string TenantId { get; set; }
    public string Url { get; set; }
    public string UserId { get; set; }
}

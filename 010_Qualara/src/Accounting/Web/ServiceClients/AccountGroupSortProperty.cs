/*
 * Fields by which lists of account groups can be sorted, numbered 1 to 6.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountGroupSortProperty
    {
        SystemName = 1,
        DisplayName = 2,
        CreatedAt = 3,
        UpdatedAt = 4,
        IsSystem = 5,
        Kind = 6
    }
}

using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;

namespace Qualara.SyncTool.Common
{
    /// <summary>Reads every account group, page by page.</summary>
    public static class AccountGroupPaging
    {
        private const int PageSize = 500;

        /// <summary>The groups of the organizational unit, or of all units when it is null.</summary>
        public static IReadOnlyList<AccountGroup> FetchAll(IAccountGroupApiServiceClient client, int? organizationalUnitId)
        {
            var groups = new List<AccountGroup>();
            while (true)
            {
                var page = client.GetAccountGroupPage(new GetAccountGroupPageRequest
                {
                    Offset = groups.Count,
                    Count = PageSize,
                    OrganizationalUnitId = organizationalUnitId.ToOptional(),
                }).UnwrapValue();
                groups.AddRange(page.Entries);
                if (page.Entries.Count < PageSize)
                {
                    return groups;
                }
            }
        }
    }
}

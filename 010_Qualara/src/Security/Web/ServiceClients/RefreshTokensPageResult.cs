/*
 * One page of RefreshTokenModel entries under IPageResult; the constructor starts Entries as an
 * empty list.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class RefreshTokensPageResult
        : IPageResult<RefreshTokenModel>
    {
        public RefreshTokensPageResult()
        {
            Entries = new List<RefreshTokenModel>();
        }

        public IList<RefreshTokenModel> Entries { get; set; }
        /// <summary>
        /// Nullable, so a page may come without a total count.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}

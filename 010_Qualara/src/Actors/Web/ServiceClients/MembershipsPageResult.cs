/*
 * One page of MembershipEntity entries for IPageResult. OverallEntryCount is nullable, so a page
 * may carry no total count, and the constructor starts Entries as an empty list.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class MembershipsPageResult : IPageResult<MembershipEntity>
{
    #region Properties

    public IList<MembershipEntity> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    #endregion

    #region Constructors

    public MembershipsPageResult()
    {
        Entries = new List<MembershipEntity>();
    }

    #endregion
}

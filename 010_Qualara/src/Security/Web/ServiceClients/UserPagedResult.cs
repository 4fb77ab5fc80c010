/*
 * Holds one page of users for IPageResult. Entries starts empty, and OverallEntryCount may stay
 * null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UserPagedResult : IPageResult<User>
{
    public IList<User> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public UserPagedResult()
    {
        Entries = [];
    }
}

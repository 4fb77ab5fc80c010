/*
 * Holds one page of Group entries, empty by default, and a nullable overall count.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

public class GroupPageResult: IPageResult<Group>
{
	public IList<Group> Entries { get; set; } = new List<Group>();

	public int? OverallEntryCount { get; set; }
}

/*
 * Implements ITaskAssigneeOptionUpdate with one user id, which is not marked required and defaults
 * to 0.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class RemoveTaskAssigneeOptionUpdate : ITaskAssigneeOptionUpdate
	{
		public int UserId { get; set; }
	}
}

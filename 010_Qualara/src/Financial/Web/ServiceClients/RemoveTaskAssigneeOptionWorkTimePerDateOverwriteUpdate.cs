/*
 * Carries a DateTime, DateTime.MinValue when left unset, as an
 * ITaskAssigneeOptionWorkTimePerDateOverwriteUpdate.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class RemoveTaskAssigneeOptionWorkTimePerDateOverwriteUpdate : ITaskAssigneeOptionWorkTimePerDateOverwriteUpdate
	{
		public DateTime Date { get; set; }
	}

}

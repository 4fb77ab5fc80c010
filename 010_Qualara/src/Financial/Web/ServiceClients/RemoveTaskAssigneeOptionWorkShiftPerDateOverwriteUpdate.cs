/*
 * Carries a DateTime, DateTime.MinValue when left unset, as an
 * ITaskAssigneeOptionWorkShiftPerDateOverwriteUpdate.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class RemoveTaskAssigneeOptionWorkShiftPerDateOverwriteUpdate : ITaskAssigneeOptionWorkShiftPerDateOverwriteUpdate
	{
		public DateTime Date { get; set; }
	}
}

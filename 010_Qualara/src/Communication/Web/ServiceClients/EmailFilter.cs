/*
 * Criteria for selecting emails, used by bulk operations and by the id and count requests; all are
 * Optional, from text patterns and statuses to excluded ids, units, recipient actor and external
 * source.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

public class EmailFilter
{
	public Optional<string> ErrorMessagePattern { get; set; }

	public Optional<IList<int>> ExcludedIds { get; set; }

	public Optional<ExternalEmailSource> ExternalEmailSource { get; set; }

	public Optional<IList<int>> OrganizationalUnitIds { get; set; }

	public Optional<int> RecipientActorId { get; set; }

	public Optional<string> RecipientPattern { get; set; }

	public Optional<string> SenderPattern { get; set; }

	public Optional<List<EmailEntityStatus>> Statuses { get; set; }

	public Optional<string> SubjectPattern { get; set; }
}

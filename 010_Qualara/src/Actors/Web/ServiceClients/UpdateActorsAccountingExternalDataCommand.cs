using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Command to update one or more external data sets for many actors at once.
/// The results indicate whether the respective data could be found or not.
/// </summary>
public class UpdateActorsAccountingExternalDataCommand : ICommandWithResult<UpdateActorsAccountingExternalDataResult>
{
	/// <summary>
	/// List of debtor category updates to be applied.
	/// </summary>
	public Optional<IList<ActorAccountingDebtorCategoryUpdateSource>> DebtorCategoryUpdateSources { get; set; }

	/// <summary>
	/// List of creditor category updates to be applied.
	/// </summary>
	public Optional<IList<ActorAccountingCreditorCategoryUpdateSource>> CreditorCategoryUpdateSources { get; set; }

	/// <summary>
	/// List of reminder updates to be applied.
	/// </summary>
	public Optional<IList<ActorAccountingReminderStateUpdateSource>> ReminderUpdateSources { get; set; }

	/// <summary>
	/// List of latest financial entry date updates to be applied.
	/// </summary>
	public Optional<IList<ActorAccountingLatestFinancialEntryDateUpdateSource>> LatestFinancialEntryDateSources { get; set; }

	/// <summary>
	/// List of overall latest financial entry date updates to be applied.
	/// </summary>
	public Optional<IList<ActorAccountingOverallLatestFinancialEntryDateUpdateSource>> OverallLatestFinancialEntryDateSources { get; set; }

	/// <summary>
	/// List of booked amount total updates to be applied.
	/// </summary>
	public Optional<IList<ActorAccountingTotalBookedAmountUpdateSource>> BookedAmountUpdateSources { get; set; }
}

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Result of <see cref="UpdateActorsAccountingExternalDataCommand"/> containing a list of <see cref="UpdateActorsExternalDataResultItem"/>
/// indicating whether the respective data could be found or not.
/// </summary>
public class UpdateActorsAccountingExternalDataResult
{
	/// <summary>
	/// Lists start empty so a result with no matches still holds lists, not nulls.
	/// </summary>
	public UpdateActorsAccountingExternalDataResult()
	{
		DebtorCategoryResults = new List<UpdateActorsExternalDataResultItem>();
		ReminderResults = new List<UpdateActorsExternalDataResultItem>();
		LatestFinancialEntryDateResults = new List<UpdateActorsExternalDataResultItem>();
		TotalResults = new List<UpdateActorsExternalDataResultItem>();
	}

	/// <inheritdoc cref="ActorAccountingDebtorCategoryUpdateSource"/>
	public IList<UpdateActorsExternalDataResultItem> DebtorCategoryResults { get; set; }

	/// <inheritdoc cref="ActorAccountingReminderStateUpdateSource"/>
	public IList<UpdateActorsExternalDataResultItem> ReminderResults { get; set; }

	/// <inheritdoc cref="ActorAccountingLatestFinancialEntryDateUpdateSource"/>
	public IList<UpdateActorsExternalDataResultItem> LatestFinancialEntryDateResults { get; set; }

	/// <summary>
	/// Result of <see cref="ActorAccountingTotalBookedAmountUpdateSource"/>.
	/// </summary>
	public IList<UpdateActorsExternalDataResultItem> TotalResults { get; set; }
}

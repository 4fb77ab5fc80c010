/*
 * Paged query for received loyalty points, filtered by an Optional customer, since-date and source
 * list. Only Count and Offset are required, and IncludeOverallEntryCount is a nullable bool that
 * is null unless set.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetReceivedLoyaltyPointsPageRequest : IRequest, IGetEntryPageRequestBase
{
	#region Snapshot Filters
	public Optional<int> CustomerId { get; set; }
	public Optional<DateTimeOffset> SinceDate { get; set; }

	public Optional<IList<LoyaltyPointSourceModel>> Sources { get; set; }

	#endregion

	#region Result Properties

	public required int Count { get; set; }
	public required int Offset { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }

	#endregion
}

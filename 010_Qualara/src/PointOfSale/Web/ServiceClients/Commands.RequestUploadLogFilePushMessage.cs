/*
 * Push payload asking for a log upload from FromDate, tagged with a RequestId.
 */
using System;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RequestUploadLogFileMessagePayload : IPushMessagePayload
{
	public DateTimeOffset FromDate { get; set; }

	public string RequestId { get; set; } = null!;
}

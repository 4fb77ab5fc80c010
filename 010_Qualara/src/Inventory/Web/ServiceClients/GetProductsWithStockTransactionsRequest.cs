/*
 * Request with two Optional-wrapped filters, OnlyWithInstances and SinceDate; neither is required,
 * so both may be omitted.
 */
using System;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductsWithStockTransactionsRequest : IRequest
{
  public Optional<bool> OnlyWithInstances { get; set; }
  public Optional<DateTimeOffset> SinceDate { get; set; }
}

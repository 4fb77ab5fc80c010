/*
 * Declares an IRequest with an empty body, so the request carries no data at all.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSalesPricesSetupStatusRequest : IRequest;

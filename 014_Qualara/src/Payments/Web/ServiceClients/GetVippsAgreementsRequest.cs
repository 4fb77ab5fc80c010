/*
 * Request contract with no parameters, used to ask for all Vipps agreements.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsAgreementsRequest : IRequest;

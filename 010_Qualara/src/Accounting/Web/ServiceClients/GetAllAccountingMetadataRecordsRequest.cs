/*
 * Parameterless request whose empty declaration carries no fields at all.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAllAccountingMetadataRecordsRequest : IRequest;

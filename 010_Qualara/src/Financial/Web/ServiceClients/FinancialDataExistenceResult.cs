/*
 * Reports whether data of a related financial entity kind exists; HasData is nullable and sits
 * beside a result code.
 */
using Qualara.Core.Contract.DataExistence;

namespace Qualara.Financial.Web.ServiceClients;

public class FinancialDataExistenceResult
{
    public bool? HasData { get; set; }
    public FinancialDataExistenceKind RelatedEntityKind { get; set; }
    public DataExistenceResultCode ResultCode { get; set; }
}

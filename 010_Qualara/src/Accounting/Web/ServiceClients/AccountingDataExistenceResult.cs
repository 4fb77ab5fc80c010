/*
 * Result of a data existence check for one related entity kind. It gives a result code and a
 * nullable HasData, so the answer itself can be absent.
 */
using Qualara.Core.Contract.DataExistence;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingDataExistenceResult {
    public bool? HasData { get; set; }
    public AccountingDataExistenceKind RelatedEntityKind { get; set; }
    public DataExistenceResultCode ResultCode { get; set; }
}

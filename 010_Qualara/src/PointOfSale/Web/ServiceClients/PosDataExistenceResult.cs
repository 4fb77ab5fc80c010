using Qualara.Core.Contract.DataExistence;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// HasData is three-valued: true, false, or null when the service could not decide.
/// </summary>
public class PosDataExistenceResult
{
    /// <summary>Null if the service were not able to determine if the relation exists or not.</summary>
    public bool? HasData { get; set; }

    public PosDataExistenceKind RelatedEntityKind { get; set; }

    public DataExistenceResultCode ResultCode { get; set; }
}

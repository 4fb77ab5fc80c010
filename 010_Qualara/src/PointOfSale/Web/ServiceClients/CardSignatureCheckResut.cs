/*
 * Signature check verdict, Approved or Rejected; 0 is neither.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CardSignatureCheckResut
{
    Approved = 1,
    Rejected = 2,
}

/*
 * Generation outcome: success or an invalid template.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum GenerationResultKind
{
    Success = 1,
    InvalidTemplate = 2,
}

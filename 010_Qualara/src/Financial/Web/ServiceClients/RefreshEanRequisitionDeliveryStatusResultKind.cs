/*
 * Gives the outcomes of refreshing delivery status: checked, never sent, or queued.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RefreshEanRequisitionDeliveryStatusResultKind
{
    Checked = 1,
    HasNotBeenSent = 2,
    Queued = 3,
}

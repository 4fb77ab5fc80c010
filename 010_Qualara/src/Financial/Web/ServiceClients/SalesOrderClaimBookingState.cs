namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// The numbers are fixed from 1, and the value decides how a claim is closed.
/// </summary>
public enum SalesOrderClaimBookingState
{
    /// <summary>
    /// Claim is automatically handled by inventory booking so it is only needed to 'close' he claim
    /// </summary>
    HandledByBooking = 1,

    /// <summary>
    /// The claim needs correction, such as re-booking of an invoice
    /// </summary>
    CorrectionNeeded = 2,

    /// <summary>
    /// The claim needs to be handled (i.e. corrective booking created) manually but has no effect on the purchase price calculation
    /// </summary>
    HandledManually = 3,
}

using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// An external reference to a payment to be made or being processed
/// </summary>
public class ExternalPaymentReference
{
    /// <summary>
    /// Business logic entity identifier that the payment is tied to, e.g. when entity kind is
    /// <see cref="ExternalPaymentReferenceEntityKind.Session"/>, then this ID is <see cref="Session.Id"/>
    /// </summary>
    public int EntityId { get; set; }

    /// <summary>
    /// Business logic entity unique identifier that the payment is tied to, e.g. when entity kind is
    /// <see cref="ExternalPaymentReferenceEntityKind.Session"/>, then this ID is <see cref="Session.UniqueId"/>.
    /// Intended for using with generic payment terminal requests like <see cref="CancelVippsEPaymentCommand"/>, where
    /// data integrity of <see cref="ExternalPaymentReference"/> is verified, then used shortly 
    /// afterwards for webhook callbacks that don't check data integrity, but need some way to locate callback target 
    /// in logic service <see cref="QualaraErrorTypes"/>.
    /// </summary>
    public string? EntityIdentifier { get; set; }

    /// <summary>
    /// Business logic entity kind that the payment is tied to
    /// </summary>
    public ExternalPaymentReferenceEntityKind EntityKind { get; set; }
}

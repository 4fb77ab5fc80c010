/*
 * Wraps the failure of an unreachable Misavia call, with one fixed localized message, and keeps
 * the cause as InnerException.
 */
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>Misavia could not be reached.</summary>
public sealed class OfflineException : MisaviaCallException
{
    public OfflineException(Exception inner) : base(Texts.L("Misavia kan ikke nås"), inner)
    {
    }
}

namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>Base for a failed call into Misavia.</summary>
public abstract class MisaviaCallException : Exception
{
    /// <summary>
    /// Callers can catch this base type to handle both the unreachable case and the refused case.
    /// </summary>
    protected MisaviaCallException(string message, Exception inner) : base(message, inner)
    {
    }
}

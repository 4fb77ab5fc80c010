using Qualara.Core.Contract.Api.Response.Exceptions;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>Misavia was reached and refused the call.</summary>
public sealed class MisaviaRefusedException : MisaviaCallException
{
    /// <summary>
    /// Reuses the cause's message and keeps the cause, which IsAccessDenied inspects.
    /// </summary>
    public MisaviaRefusedException(Exception misavia) : base(misavia.Message, misavia)
    {
    }

    /// <summary>A refusal raised locally, without an inner exception.</summary>
    public MisaviaRefusedException(string message) : base(message, inner: null)
    {
    }

    /// <summary>Whether the refusal was an access denial.</summary>
    public bool IsAccessDenied =>
        InnerException is AccessDeniedException or FeatureAccessDeniedException or AppAccessDeniedException;

    /// <summary>Whether <paramref name="e" /> is one of the errors Misavia answers with.</summary>
    public static bool IsMisaviaError(Exception e) =>
        e is InvalidOperationException or RequestValidationException
            or AccessDeniedException or FeatureAccessDeniedException or AppAccessDeniedException
            or TenantDatabaseSettingsNotFoundException or ServerTimeoutException or EntityNotExistsException;
}

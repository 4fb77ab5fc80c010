/*
 * Collects guard exceptions and reports them in a separate call.
 */
using System;

namespace Qualara.Core.Validation.Guards
{
    public interface IGuardErrorContext
    {
        void AddError(Exception ex);

        void ReportErrors();
    }
}

/*
 * Exception for denied access to a feature, with the standard constructors, including the
 * protected one that rebuilds it from serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace Qualara.Core.Contract.Api.Response.Exceptions;

public class FeatureAccessDeniedException : Exception
{
    public FeatureAccessDeniedException()
    {
    }

    public FeatureAccessDeniedException(string message)
        : base(message)
    {
    }

    public FeatureAccessDeniedException(string message, Exception inner)
        : base(message, inner)
    {
    }

    protected FeatureAccessDeniedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

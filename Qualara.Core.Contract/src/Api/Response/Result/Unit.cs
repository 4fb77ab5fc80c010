namespace Qualara.Core.Contract.Api.Response.Result;

using global::System;
using Attributes;

/// <summary>
/// Marker class to communicate the absence of a value rather than null.
/// </summary>
[PublicModel(ApiClient = ApiClient.AllExceptCSharp)]
public class Unit : IEquatable<Unit>
{
    /// <summary>
    /// The private constructor keeps Value as the only instance.
    /// </summary>
    private Unit()
    {
    }

    /// <summary>
    /// Gets the single value for the Unit type.
    /// </summary>
    public static readonly Unit Value = new Unit();

    /// <inheritdoc />
    public bool Equals(Unit other)
    {
        // Every Unit is equal to every other, since there is only one.
        return true;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((Unit)obj);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // A fixed hash fits with all instances being equal.
        return 7867;
    }
}

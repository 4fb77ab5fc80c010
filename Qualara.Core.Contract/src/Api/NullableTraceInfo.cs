namespace Qualara.Core.Contract.Api;

using global::System;
using Attributes;
using Newtonsoft.Json;

/// <summary>
/// Includes information about any action, that keeps the trace: who and when created or modified object
/// </summary>
[PublicModel]
public sealed class NullableTraceInfo
{
	/// <summary>
	/// Gets the point in time when an object is created or modified.
	/// </summary>
	public DateTimeOffset? At { get; private set; }

	/// <summary>
	/// Gets information about actor who created or modified an object.
	/// </summary>
	public int? By { get; private set; }

	public void SetTrace(DateTimeOffset at, int by)
	{
		At = at;
		By = by;
	}

	public void Clear()
	{
		At = null;
		By = null;
	}

	/// <summary>
	/// Derived state, kept out of the serialized JSON.
	/// </summary>
	[JsonIgnore]
	public bool IsEmpty => At == null && By == null;

	public static NullableTraceInfo Create(DateTimeOffset modifiedAt, int modifiedBy) => new NullableTraceInfo
	{
		At = modifiedAt,
		By = modifiedBy
	};

	public override bool Equals(object obj) => obj is NullableTraceInfo other && Equals(other);

	/// <summary>
	/// Compares by value on both fields; two cleared instances are equal.
	/// </summary>
	public bool Equals(NullableTraceInfo other) => other != null && (At, By).Equals((other.At, other.By));

	/// <summary>
	/// Hash uses the same tuple as Equals so equal instances hash alike.
	/// </summary>
	public override int GetHashCode() => (At, By).GetHashCode();

	/// <summary>
	/// Fields are value types, so the copy shares no mutable state.
	/// </summary>
	public NullableTraceInfo DeepCopy() => new NullableTraceInfo
	{
		At = At,
		By = By
	};
}

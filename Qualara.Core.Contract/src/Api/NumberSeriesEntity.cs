/*
 * Defines a numbered sequence with a start, an optional end and a current value; because the
 * constructor is private, instances come only from New or CopyAsNew. Update applies optional new
 * bounds, rejects an end not above the start, and pulls the current value back to the start when
 * it falls outside the range.
 */
namespace Qualara.Core.Contract.Api;

using global::System;
using Attributes;
using NumberSeries;

[PublicModel(GenerateIModelUpdate = BooleanOption.True)]
public class NumberSeriesEntity : IDomainEntity, IHaveSystemName, INumberSeries, ICanBeCopiedAsNew<NumberSeriesEntity>
{
	private NumberSeriesEntity() { }

	public static NumberSeriesEntity New(string systemName, int startNumber = 0, int? endNumber = null)
	{
		return new NumberSeriesEntity { SystemName = systemName, CurrentValue = startNumber, StartNumber = startNumber, EndNumber = endNumber };
	}

	public void Validate()
	{
		// Equal bounds also fail, so start 10 with end 10 throws.
		if (EndNumber.HasValue)
			if (EndNumber.Value <= StartNumber)
				throw new InvalidOperationException($"End number must be greater than start number");
	}

	public int Id { get; set; }
	public string SystemName { get; set; }
	public int StartNumber { get; set; }
	public int? EndNumber { get; set; }
	public bool SupportsInheritance { get; set; }
	public bool IsInternal { get; set; }

	public string GetDisplayValue()
	{
		return SystemName;
	}

	public int CurrentValue { get; set; }

	public void Update(Optional<int> startNumber, Optional<int> endNumber, bool isInternal)
	{
		if (startNumber != null)
			StartNumber = startNumber.Value;

		if (endNumber != null)
			EndNumber = endNumber.Value;

		// A null EndNumber makes this comparison false, so a series with no end passes, while
		// start 5 with end 5 throws; the bounds assigned above stay changed when it throws.
		if (EndNumber <= StartNumber)
			throw new ApplicationException("EndNumber <= StartNumber");

		if (!this.IsInPredefinedRange(CurrentValue))
			CurrentValue = StartNumber;

		IsInternal = isInternal;
	}

	/// <summary>
	/// Every property but Id is copied, so the copy keeps Id at 0.
	/// </summary>
	public NumberSeriesEntity CopyAsNew() => new NumberSeriesEntity
	{
		CurrentValue = CurrentValue,
		SystemName = SystemName,
		StartNumber = StartNumber,
		EndNumber = EndNumber,
		SupportsInheritance = SupportsInheritance,
		IsInternal = IsInternal
	};
}

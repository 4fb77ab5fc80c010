/*
 * Domain entity with creation and update times as DateTimeOffset values and with creator and
 * updater stored as ints.
 */
using System;
using Qualara.Core.Contract;

namespace Qualara.Core.Data
{
	public interface IAuditedDomainEntity : IDomainEntity
	{
		DateTimeOffset CreatedAt { get; set; }
		DateTimeOffset UpdatedAt { get; set; }
		int CreatedBy { get; set; }
		int UpdatedBy { get; set; }
	}
}

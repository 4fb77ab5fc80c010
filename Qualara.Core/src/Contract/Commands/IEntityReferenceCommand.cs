using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Commands
{
	/// <summary>
	/// Команда, ссылающаяся на конкретный объект по идентификатору.
	/// </summary>
	public interface IEntityReferenceCommand
	{
		/// <summary>
		/// The setter is public, so the id can be assigned after the command is constructed.
		/// </summary>
		int EntityId { get; set; }
	}
}

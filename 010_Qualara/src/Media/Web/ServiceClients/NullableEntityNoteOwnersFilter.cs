namespace Qualara.Media.Web.ServiceClients
{
	using System.Collections.Generic;

	using Qualara.Core.Contract.Api;

	/// <summary>
	/// Owner filter in which records with no owner can be included separately from the owner list.
	/// </summary>
	public class NullableEntityNoteOwnersFilter
	{
		/// <summary>
		/// Включить в результат записи без владельца.
		/// </summary>
		public bool IncludeNull { get; set; }

		/// <summary>
		/// Список отфильтрованных записей содержащх одного из указанных владельцев.
		/// </summary>
		public Optional<IList<EntityNoteOwnerDescriptor>> Owners { get; set; }
	}
}

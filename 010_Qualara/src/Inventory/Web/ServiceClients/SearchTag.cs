using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a simple model containing a description of a search tag.
	/// </summary>
	[DebuggerDisplay("SearchTag Id={Id}")]
	public class SearchTag {
		/// <summary>
		/// Gets or sets the created information.
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the web properties are mandatory for an associated product.
		/// </summary>
		public bool IsWebPropertiesMandatoryForProduct { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the web properties must become mandatory for an associated product.
		/// </summary>
		public bool MakeWebPropertiesMandatoryForProduct { get; set; }

		/// <summary>
		/// Gets or sets the media item identifier.
		/// </summary>
		public int? MediaItemId { get; set; }

		/// <summary>
		/// Gets or sets the parent search tag.
		/// </summary>
		public SearchTag ParentSearchTag { get; set; }

		/// <summary>
		/// Gets or sets the parent search tag identifier.
		/// </summary>
		public int? ParentSearchTagId { get; set; }

		/// <summary>
		/// Gets or sets the search tag type.
		/// </summary>
		public SearchTagType TagType { get; set; }

		/// <summary>
		/// Gets or sets the search tag type identifier.
		/// </summary>
		public int TagTypeId { get; set; }

		/// <summary>
		/// Gets or sets the updated information.
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }

		/// <summary>
		/// Gets or sets the web description.
		/// </summary>
		public string WebDescription { get; set; }
	}
}

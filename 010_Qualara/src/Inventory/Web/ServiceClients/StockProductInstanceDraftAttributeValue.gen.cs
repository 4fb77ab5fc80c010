/*
 * Holds one attribute value of a product-instance draft and implements IProductAttributeValue,
 * giving each kind of value its own property: the nullable bool, date, decimal, entity-id and int
 * slots, plus the memo, string and URL strings.
 */
using Qualara.Inventory.Common.Entities;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
	[System.Diagnostics.DebuggerDisplay("StockProductInstanceDraftAttributeValue Id={Id}")]
	public class StockProductInstanceDraftAttributeValue : IProductAttributeValue
	{
		public bool? BoolValue { get; set; }

		public DateTimeOffset? DateValue { get; set; }

		public decimal? DecimalValue { get; set; }

		public int? EntityIdValue { get; set; }

		public int Id { get; set; }

		public int? IntValue { get; set; }

		public string MemoValue { get; set; }

		public ProductAttribute ProductAttribute { get; set; }

		/// <summary>
		/// ProductAttributeId is the key of the attribute. ProductAttribute holds the attribute
		/// object and stays null unless a caller assigns it.
		/// </summary>
		public int ProductAttributeId { get; set; }

		public string StringValue { get; set; }

		public string UrlValue { get; set; }
	}
}

/*
 * Carries one variant update: the ProductVariant object and its id, a temporary identifier, a
 * sales price changed flag with its change set, and overridable product properties. The
 * RemoveProductVariant updates in this document name this type as their target.
 */
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Text.Json;
using System.Transactions;
using System.Web;
using System.Xml.Serialization;

using Newtonsoft.Json;

using ExhaustiveMatching;


namespace Qualara.Inventory.Web.ServiceClients
{
	public class ProductVariantUpdateModel
	{
		public bool IsSalesPriceChanged { get; set; }
		public ProductVariant ProductVariant { get; set; }
		public int ProductVariantId { get; set; }
		public SalesPriceChangeSet SalesPriceChangeSet { get; set; }
		public string TemporaryIdentifier { get; set; }
		public UpdateProductOverridablePropertiesModel UpdateProductOverridablePropertiesModel { get; set; }
	}
}

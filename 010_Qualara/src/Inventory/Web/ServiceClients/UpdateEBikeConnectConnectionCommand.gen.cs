/*
 * Commands an update of one eBike connection by id. Its three timestamps are each Optional, so any
 * of them can be included or left out.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateEBikeConnectConnectionCommand : ICommand
	{
		public required int Id { get; set; }

		public Optional<DateTimeOffset> ProductsImportedAt { get; set; }

		public Optional<DateTimeOffset> SalesSentAt { get; set; }

		public Optional<DateTimeOffset> StockDataSentAt { get; set; }
	}
}

using Qualara.PointOfSale.Kernel.Abstractions;
using Qualara.PointOfSale.OfflinePos.SaperaContracts;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed record AttributeValue(string? Text, double? Number);

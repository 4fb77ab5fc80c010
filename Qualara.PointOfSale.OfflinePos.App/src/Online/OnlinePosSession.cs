using System.Net.Http.Json;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

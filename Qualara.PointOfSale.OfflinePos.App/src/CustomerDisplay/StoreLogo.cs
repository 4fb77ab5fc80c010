using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;

/// <summary>The store's receipt logotype as the customer display shows it, kept as one copy with the latest it has read,
/// so the display shows the logotype while the register is offline and does not wait for the picture again.</summary>
public sealed class StoreLogo(SnapshotCatalog catalog, Outbox outbox, RegisterAccess access)
{
	/// <summary>The setting holding the image the current logotype was read from.</summary>
	private const string ImageIdKey = "display_logo_image";
	/// <summary>The setting holding the logotype, base64-encoded.</summary>
	private const string DataKey = "display_logo_data";
	/// <summary>The setting holding the logotype's media type.</summary>
	private const string TypeKey = "display_logo_type";

	/// <summary>Raised when the kept logotype changes, so waiting displays read it again.</summary>
	public event Action? Changed;

	public StoreLogoImage? Current
	{
		get
		{
			string? data = outbox.GetSetting(DataKey);
			string? type = outbox.GetSetting(TypeKey);
			// Both data and type must be non-empty, so a partly written or cleared copy reads as
			// no logo. The base64 is decoded again on every read.
			return data is { Length: > 0 } && type is { Length: > 0 } ? new(Convert.FromBase64String(data), type) : null;
		}
	}

	/// <summary>Reads the logotype again, when the print settings now have another one: its image on a smaller copy than
	/// the receipt's own, for the display. Offline or on an error it keeps what it has.</summary>
	public async Task RefreshAsync()
	{
		int? id = catalog.LoadSettings("PosReceiptPrinter").GetValueOrDefault("PosReceiptLogoImage")?.IntValue;
		// When the stored image id equals the one in the print settings, there is no network call.
		// This includes both being absent, since null equals null.
		if ((id?.ToString(CultureInfo.InvariantCulture)) == outbox.GetSetting(ImageIdKey)) return;
		// The logo was removed from the print settings, so all three settings are cleared and
		// Changed is raised.
		if (id is not { } imageId) { Keep(null, null, null); return; }
		// Logged out: the old copy stays, and the unchanged image id means the next refresh tries
		// again.
		if (!access.IsLoggedIn) return;

		try
		{
			(byte[] data, string type) = await access.Session.CallAsync(async clients =>
			{
				using var image = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
					.GetThumbnailStreamAsync(new() { Id = imageId, Size = ThumbnailSize.Size200x200 })).UnwrapValue();
				using var buffer = new MemoryStream();
				await image.Stream.CopyToAsync(buffer);
				// An empty media type is kept as image/png.
				return (buffer.ToArray(), string.IsNullOrEmpty(image.MediaType) ? "image/png" : image.MediaType);
			});
			// The image id is stored only after a successful read, so a failure leaves the old id
			// and a later refresh retries.
			Keep(imageId, data, type);
		}
		catch (Exception e) when (e is not OutOfMemoryException) { } // Offline and device errors: keep the copy.
	}

	private void Keep(int? imageId, byte[]? data, string? type)
	{
		outbox.SetSetting(ImageIdKey, imageId?.ToString(CultureInfo.InvariantCulture));
		outbox.SetSetting(DataKey, data == null ? null : Convert.ToBase64String(data));
		outbox.SetSetting(TypeKey, type);
		// Raised after all three settings are written, so a listener reading Current sees the
		// complete copy.
		Changed?.Invoke();
	}
}

/// <summary>The store's receipt logotype as one copy has read it: the image and its media type.</summary>
/// <param name="Data">The image.</param>
/// <param name="MediaType">Its media type, e.g. image/png.</param>
public sealed record StoreLogoImage(byte[] Data, string MediaType);

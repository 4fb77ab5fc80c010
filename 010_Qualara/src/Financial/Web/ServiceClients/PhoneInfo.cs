namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Phone split into country, country code and local number.
	/// </summary>
	public class PhoneInfo
	{
		/// <summary>
		/// Country containing phone code.
		/// </summary>
		public string Country { get; set; }

		/// <summary>
		/// Country code.
		/// </summary>
		public string CountryCode { get; set; }

		/// <summary>
		/// Phone number.
		/// </summary>
		public string Number { get; set; }
	}
}

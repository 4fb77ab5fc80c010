/*
 * Setting keys are built at compile time by prefixing Name and an underscore, so PrintInBold
 * becomes "PosAgentVerifoneP400General_PrintInBold". Changing Name renames all three keys at once.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class P400GeneralCategory
	{
		public const string Name = "PosAgentVerifoneP400General";
		public const string PrintAsOneReceipt = $"{Name}_PrintAsOneReceipt";
		public const string PrintInBold = $"{Name}_PrintInBold";
		public const string TerminalPassword = $"{Name}_TerminalPassword";
	}
}

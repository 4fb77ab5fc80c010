/*
 * Each key is Name plus an underscore and a suffix; for example, Port is Name + "_Port". The
 * suffix in Ip is upper case, so exact-case matching needs that literal.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class VerifoneGeneralCategory
{
    public const string BaudRate = "PosAgentVerifoneGeneral_BaudRate";

    public const string CommunicationMethod = "PosAgentVerifoneGeneral_CommunicationMethod";

    public const string Ip = "PosAgentVerifoneGeneral_IP";

    public const string Name = "PosAgentVerifoneGeneral";

    public const string Port = "PosAgentVerifoneGeneral_Port";

    public const string PrintAsOneReceipt = "PosAgentVerifoneGeneral_PrintAsOneReceipt";

    public const string PrintInBold = "PosAgentVerifoneGeneral_PrintInBold";
}

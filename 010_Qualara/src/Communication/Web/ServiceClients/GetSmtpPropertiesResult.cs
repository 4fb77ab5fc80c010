/*
 * Pairs SMTP properties with a Kind value that classifies the lookup result.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class GetSmtpPropertiesResult
{
    public GetSmtpPropertiesResultKind Kind { get; set; }

    public SmtpProperties SmtpProperties { get; set; }
}

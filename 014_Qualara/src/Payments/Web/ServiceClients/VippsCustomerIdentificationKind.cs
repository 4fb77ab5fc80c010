namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Which of PhoneNumber or Token a VippsCustomerIdentification carries.
/// </summary>
public enum VippsCustomerIdentificationKind
{
    PhoneNumber = 1,
    Token = 2,
}

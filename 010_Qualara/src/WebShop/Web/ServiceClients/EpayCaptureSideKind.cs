namespace Qualara.WebShop.Web.ServiceClients
{
  /// <summary>Which side captures an online payment.</summary>
  public enum EpayCaptureSideKind
  {
    /// <summary>
    /// Values are sent to the service, so the numbers must stay fixed.
    /// </summary>
    Sapera = 1,
    WooCommerce = 2,
  }
}

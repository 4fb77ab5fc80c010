namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>Which cost a plan reads a product's cost from.</summary>
  public enum CostBasis
  {
    /// <summary>The standard cost.</summary>
    Standard,

    /// <summary>The fifo cost.</summary>
    Fifo,

    /// <summary>Fifo cost where there is one, otherwise standard cost.</summary>
    FifoElseStandard,
  }
}

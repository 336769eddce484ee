namespace DradeNia.DDFinderClient
{
  /// <summary>
  /// Simple structure for UI progess information.
  /// Since the progress information will be send asynchronously,
  /// this cannot be attached to a single control.
  /// Therefore, a struct (actually an immutable class) is used.
  /// </summary>
  public class ProgressInfo
  {
    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public ProgressInfo(uint percentage, bool show)
    {
      Percentage = percentage;
      // Values above 100 are clamped, so 150 becomes 100. Being a uint, the value is never below
      // 0, and the private setters keep it fixed after construction.
      if (Percentage > 100)
      {
        Percentage = 100;
      }
      Show = show;
    }
    #endregion
    #region Public Properties

    /// <summary>
    /// Percentage value. Will be between 0 and 100.
    /// </summary>
    public uint Percentage { get; private set; }

    /// <summary>
    /// Indicates, if the progress bar should be shown.
    /// </summary>
    public bool Show { get; private set; }
    #endregion
  }
}

/*
 * Exposes localized display strings as static read-only properties, each forwarding to the entry
 * of the same name in the project's Resources class, so UI code reads its labels, captions, column
 * headings and filter texts from one place.
 */
using DradeNia.DDFinderClient.Properties;

namespace DradeNia.DDFinderClient
{
  /// <summary>
  /// Shortcut for internationalized ClientResources
  /// </summary>
  public class ClientResources
  {
    #region Public Properties
    /// <summary>
    /// Expression-bodied getters run on every access, so nothing is cached here and each read
    /// fetches the current resource value.
    /// </summary>
    public static string Vendor => Resources.Vendor;

    public static string VendorId => Resources.VendorId;

    public static string Device => Resources.Device;

    public static string DeviceId => Resources.DeviceId;

    public static string DradeNiaRevision => Resources.DradeNiaRevision;

    public static string Product => Resources.Product;

    public static string ProductId => Resources.ProductId;

    public static string FileVersion => Resources.FileVersion;

    public static string Status => Resources.Status;

    public static string InternalId => Resources.InternalId;

    public static string Source => Resources.Source;

    public static string UploadDate => Resources.UploadDate;

    public static string NumberOfIodds => Resources.NumberOfIodds;

    public static string RootNodeText => Resources.RootNodeText;

    public static string TreeCaption => Resources.TreeCaption;

    public static string ListCaption => Resources.ListCaption;

    public static string ListColumn1Caption => Resources.ListColumn1Caption;

    public static string ListColumn2Caption => Resources.ListColumn2Caption;

    public static string FilterCaption => Resources.FilterCaption;

    public static string FilterVendor => Resources.FilterVendor;

    public static string FilterDevice => Resources.FilterDevice;

    public static string FilterDradeNiaRevision => Resources.FilterDradeNiaRevision;

    /// <summary>
    /// The upload date filter has one group label plus separate From and To texts for the two
    /// bounds of its range.
    /// </summary>
    public static string FilterUploadDate => Resources.FilterUploadDate;

    public static string FilterUploadDateFrom => Resources.FilterUploadDateFrom;

    public static string FilterUploadDateTo => Resources.FilterUploadDateTo;

    public static string DownloadInProgress => Resources.DownloadInProgress;

    public static string ShowAsIoddList => Resources.ShowAsIoddList;

    /// <summary>
    /// A new string needs a matching entry in Resources first, otherwise the forwarding property
    /// does not compile.
    /// </summary>
    public static string ButtonDownloadInfoCaption => Resources.ButtonDownloadInfoCaption;

    #endregion
  }
}

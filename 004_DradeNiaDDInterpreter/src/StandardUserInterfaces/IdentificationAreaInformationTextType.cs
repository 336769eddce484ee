namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The positions of the texts in <see cref="IIdentificationAreaInfoProvider.InfoTxt"/>.
    /// </summary>
    public enum IdentificationAreaInformationTextType
    {
        Line1VendorName,
        Line2ProdIdText,
        Line3ProdNameTxt,
        VendorDescription
    }
}

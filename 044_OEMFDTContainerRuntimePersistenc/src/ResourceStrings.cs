using System.Globalization;
using System.Resources;

/// <summary>
///   Strongly typed access to the localized messages.
/// </summary>
[System.Diagnostics.DebuggerNonUserCode]
[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
internal sealed class ResourceStrings
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ResourceStrings()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager("OEMFDTEngineeringData.Resources.LanguageResources", typeof(ResourceStrings).Assembly);
        }

        return resourceManager;
    }

    internal static CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    internal static void SetCulture(CultureInfo culture)
    {
        resourceCulture = culture;
    }

    internal static string GetCommChannelVersionMessage()
    {
        return GetResourceManager().GetString("CommChannelNodeVersionErrorMessage", resourceCulture);
    }

    internal static string GetVersionMismatchMessage()
    {
        return GetResourceManager().GetString("DtmEngineeringDataVersionErrorMessage", resourceCulture);
    }

    internal static string GetUnknownNodeTypeMessage()
    {
        return GetResourceManager().GetString("UnknownTopologyNodeTypeErrorMessage", resourceCulture);
    }

    internal static string GetProjectVersionMessage()
    {
        return GetResourceManager().GetString("ProjectEngineeringDataVersionErrorMessage", resourceCulture);
    }

    internal static string GetDtmNodeVersionMessage()
    {
        return GetResourceManager().GetString("DtmNodeVersionErrorMessage", resourceCulture);
    }

    internal static string GetRootNodesVersionMessage()
    {
        return GetResourceManager().GetString("RootNodesVersionErrorMessage", resourceCulture);
    }
}

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    /// <summary>
    /// How command (trigger) variables are shown in the parameter grid; the value of the additional
    /// setting Constants.TreeListRow.CommandsRepresentationMode (missing or invalid = Default).
    /// </summary>
    internal enum ReadCommandsRepresentationMode : uint
    {
        Default = 0,
        AsValue = 1
    }
}

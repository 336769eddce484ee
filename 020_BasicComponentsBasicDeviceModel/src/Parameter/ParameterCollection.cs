namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// The collection class for all parameters in a device model
    /// </summary>
    public class ParameterCollection : ListBase<ParameterBase, IParameter, IParameterCollection>, IParameterCollection
    {    
    }
}

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {

    /// <summary>
    /// Callback definition.
    /// </summary>
    internal delegate void SubscribeCallback(IResponseItem responseItem);
}

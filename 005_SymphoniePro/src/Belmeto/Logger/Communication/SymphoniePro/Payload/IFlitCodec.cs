namespace Belmeto.Logger.Communication.SymphoniePro.Payload
{
    /// <summary>
    /// A payload over a decoded structure (see BasePayload).
    /// </summary>
    internal interface IFlitCodec<TPayloadStructure>
    {
    }
}

namespace Belmeto.Logger.Communication.SymphoniePro.Payload
{
    /// <summary>
    /// A payload that holds its decoded structure: read it back or replace it.
    /// </summary>
    internal interface IFlitCodec<TPayloadStructure>
    {
        TPayloadStructure ReadValue();

        void WriteValue22222222222222222222222222(TPayloadStructure value);
    }
}

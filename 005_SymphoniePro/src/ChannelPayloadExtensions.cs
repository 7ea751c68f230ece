using System.Linq;

internal static class ChannelPayloadExtensions
{
    #region ChannelConfig

    /// <summary>
    /// Parse a channel field from raw bytes
    /// </summary>
    /// <param name="payload"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    internal static ChannelFieldPayload FromBytes(this ChannelPayload payload, byte[] data)
    {
        ChannelFieldPayload field = new ChannelFieldPayload();
        // The decoded bytes become the value of the new field; the payload argument is not used.
        field.WriteValue(field.DecodeBytes(data));
        return field;
    }

    /// <summary>
    /// Store a channel field built from four bytes
    /// </summary>
    internal static void SetChannelField(this ChannelPayload payload, int index, byte first, byte second, byte third, byte fourth)
    {
        ChannelFieldPayload field = new ChannelFieldPayload();
        field.SetFirstByte(first);
        field.SetSecondByte(second);
        field.SetThirdByte(third);
        field.SetFourthByte(fourth);
        // The encoded field replaces the bytes at index in the payload's field list; index must
        // lie within that list.
        payload.ReadValue().Fields[index].Data = field.EncodeToBytes();
    }

    #endregion ChannelConfig
}

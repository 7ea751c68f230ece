using Belmeto.Logger.Communication;

internal sealed class RatePayloadMapper : ChannelRateMapper
{
    #region ch-rates

    /// <summary>
    /// Parse all channel rates
    /// </summary>
    /// <param name="response"></param>
    /// <returns></returns>
    internal ChannelRate[] ReadChannelRates(TenEntryPayload response)
    {
        // Reads all rows of the ten-entry payload, in row order.
        return FromPayloadList(response.GetRows());
    }

    /// <summary>
    /// Applies all channel rates
    /// </summary>
    /// <param name="channelRates"></param>
    /// <returns></returns>
    internal TenEntryPayload WriteChannelRates(ChannelRate[] channelRates)
    {
        TenEntryPayload structResp = new TenEntryPayload();
        // The rate array fills the rows, so its length decides how many rows are set.
        structResp.FillRows(ToPayloadArray(channelRates));
        return structResp;
    }
    #endregion ch-rates
}

/*
 * Converts between the RCP host settings source and its descriptor, mapping the primary and
 * secondary host names and ports one to one.
 */
using Belmeto.Logger.Communication;

internal sealed class RcpDescriptorMapper
{
	public RcpDescriptor ToRcpDescriptor(RcpSource inPayload)
	{
		return new RcpDescriptor
		{
			PrimaryHostName = inPayload.GetPriHostName(),
			PrimaryHostPort = inPayload.GetPriHostPort(),
			SecondaryHostName = inPayload.GetSecHostName(),
			SecondaryHostPort = inPayload.GetSecHostPort()
		};
	}

	public RcpSource FromRcpDescriptor(RcpDescriptor inDto)
	{
		RcpSource rcpSource = new RcpSource();
		// Host names are normalized before they are stored, while ports are copied unchanged.
		rcpSource.SetPriHostName(TextConverter.Normalize(inDto.PrimaryHostName));
		rcpSource.SetPriHostPort(inDto.PrimaryHostPort);
		rcpSource.SetSecHostName(TextConverter.Normalize(inDto.SecondaryHostName));
		rcpSource.SetSecHostPort(inDto.SecondaryHostPort);
		return rcpSource;
	}
}

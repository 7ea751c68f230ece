/*
 * Translates between a generic label payload and network settings. Three labels hold the static
 * IP, subnet mask and gateway, and the label pair holds two DNS servers. The locked and hidden
 * flags carry the DHCP and BGAN settings.
 */
using Belmeto.Logger.Communication;

internal sealed class EthernetInfoMapper
{
	public EthernetInfo ToEthernetInfo(LabelPayload inDto)
	{
		EthernetInfo ethernetInfo = new EthernetInfo();
		ethernetInfo.StaticIp = inDto.GetLabel1();
		ethernetInfo.SubnetMask = inDto.GetLabel2();
		ethernetInfo.Dns = new string[2]
		{
			inDto.GetLabelPair()[0],
			inDto.GetLabelPair()[1]
		};
		ethernetInfo.Gateway = inDto.GetLabel3();
		ethernetInfo.EnableDhcp = inDto.IsLabelLocked();
		ethernetInfo.Bgan = inDto.IsLabelHidden();
		return ethernetInfo;
	}

	public LabelPayload FromEthernetInfo(EthernetInfo inDto)
	{
		LabelPayload labelPayload = new LabelPayload();
		labelPayload.SetLabel1(TextConverter.Normalize(inDto.StaticIp));
		labelPayload.SetLabel2(TextConverter.Normalize(inDto.SubnetMask));
		// Only the first two DNS entries are used, so the array must hold at least two items.
		// Every string is normalized before it is stored.
		labelPayload.SetLabelPair(new string[2]
		{
			TextConverter.Normalize(inDto.Dns[0]),
			TextConverter.Normalize(inDto.Dns[1])
		});
		labelPayload.SetLabel3(TextConverter.Normalize(inDto.Gateway));
		labelPayload.SetLabelLocked(inDto.EnableDhcp);
		labelPayload.SetLabelHidden(inDto.Bgan);
		return labelPayload;
	}
}

using System.Runtime.InteropServices;

namespace Belmeto.Logger.Communication.SymphoniePro.Connecting
{
    /// <summary>
    /// ISymComBridge over the device library BELMETOCom.dll.
    /// </summary>
    internal sealed class DefaultSymComBridge : ISymComBridge
    {
        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_GetNextConnection(ref byte p_h, ref uint p_connectionId, bool restart);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_MakeDevName(uint p_h, uint p_connectionId, string p_name);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Open(string protocol, ref uint handle);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Close(uint handle);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Disconnect(uint handle);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_ExecuteRawMsg(uint handle, byte[] bytes, uint timeoutInMs);

        public uint GetNextConnection(ref byte protocol, ref uint connectionId, bool restart)
        {
            return nrgcom_GetNextConnection(ref protocol, ref connectionId, restart);
        }

        public uint MakeDevName(uint protocol, uint connectionId, ref string name)
        {
            // The library writes the name into the buffer of the string, as Monitor.MakeDevName does.
            return nrgcom_MakeDevName(protocol, connectionId, name);
        }

        public uint Open(string deviceName, ref uint handle)
        {
            return nrgcom_Open(deviceName, ref handle);
        }

        public uint Close(uint handle)
        {
            return nrgcom_Close(handle);
        }

        public uint Disconnect(uint handle)
        {
            return nrgcom_Disconnect(handle);
        }

        public uint ExecuteRawMsg(uint handle, byte[] bytes, uint timeoutInMs)
        {
            return nrgcom_ExecuteRawMsg(handle, bytes, timeoutInMs);
        }
    }
}

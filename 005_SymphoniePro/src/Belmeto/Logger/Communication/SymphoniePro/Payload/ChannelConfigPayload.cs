/*
 * Holds one channel-configuration payload as a packed struct and exposes its parts as PayloadList
 * views for callers to edit. Three 16-bit masks (pull-up, sine-not-square, fast filter) become 16
 * bools each, seven excitation bytes each pack a mode and a value, and fourteen analog modes are
 * kept as an array. Each getter rebuilds its cached list from the struct and returns that same
 * list instance. Each setter writes a list back into the struct. The constructor subscribes each
 * list's change notification to its setter, so edits made to a returned list reach the struct that
 * the base class serializes.
 */
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Belmeto.Logger.Communication.SymphoniePro.Payload
{
    [Serializable]
    internal sealed class ChannelConfigPayload : BasePayload<ChannelConfigPayload.ChannelConfigStructure>
    {
        /// <summary>
        /// Sequential layout with Pack = 1 leaves no padding between fields, so the serialized
        /// bytes follow the field order exactly. The SizeConst values fix the marshalled array
        /// lengths at 7 excitation bytes and 14 analog modes, so the arrays held here should keep
        /// those lengths.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ChannelConfigStructure
        {
            public UInt32 Flags;

            public ChannelMaskSet channelMasks;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public ExcitationByte[] excitations;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public SVAnalogMode[] analogModes;

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            internal struct ExcitationByte
            {
                public byte Value;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            internal struct ChannelMaskSet
            {
                public UInt16 PullUpEnabledMask;
                public UInt16 SineNotSquareMask;
                public UInt16 FastFilterEnabledMask;
            }
        }

        public const int ANALOG_BUILTIN_CHANNELS = 7;
        public const int ANALOG_CHANNELS = 14;
        public const int DIGITAL_CHANNELS = 16;
        private ChannelConfigStructure _payloadStructure;
        private PayloadList _pullUpEnabled;
        private PayloadList _sineNotSquare;
        private PayloadList _fastFilterEnabled;
        private PayloadList _excitationModes;
        private PayloadList _excitationValues;
        private PayloadList _analogModes;

        public ChannelConfigPayload()
        {
            // The excitations array is sized 7, which matches both ANALOG_BUILTIN_CHANNELS and the
            // SizeConst on the struct field.
            _payloadStructure = new ChannelConfigStructure()
            {
                excitations = new ChannelConfigStructure.ExcitationByte[7],
                analogModes = new SVAnalogMode[ANALOG_CHANNELS]
            };
            // Each setter must run before its getter: the getter clears the cached list field,
            // which is still null at this point and would throw. An empty list gives an empty bool
            // array, so the mask becomes 0 and the first Get returns 16 false entries.
            SetSineNotSquare(new PayloadList());
            GetSineNotSquare().SubscribeChanged(new ChangedEventHandler(SineNotSquareListChanged));
            SetPullUpEnabled(new PayloadList());
            GetPullUpEnabled().SubscribeChanged(new ChangedEventHandler(PullUpListChanged));
            SetFastFilterEnabled(new PayloadList());
            GetFastFilterEnabled().SubscribeChanged(new ChangedEventHandler(FastFilterEnabledListChanged));
            var tmpList = new PayloadList();
            for (var i = 0; i < ANALOG_CHANNELS; i++)
            {
                // All 14 analog modes start at the same enum value, while excitation modes and
                // values start at 0.
                tmpList.Add((SVAnalogMode)6);
            }
            SetAnalogModes(tmpList);
            GetAnalogModes().SubscribeChanged(new ChangedEventHandler(AnalogModeListChanged));
            var excitationModes = new PayloadList();
            var excitationValues = new PayloadList();
            for (var i = 0; i < ANALOG_BUILTIN_CHANNELS; i++)
            {
                excitationModes.Add((SVChannelExcitationMode) 0);
                excitationValues.Add((SVChannelExcitation) 0);
            }
            SetExcitationModes(excitationModes);
            GetExcitationModes().SubscribeChanged(new ChangedEventHandler(ExcitationModeListChanged));
            SetExcitationValues(excitationValues);
            GetExcitationValues().SubscribeChanged(new ChangedEventHandler(ExcitationValuesListChanged));
        }

        public override ChannelConfigStructure ReadValue()
        {
            return _payloadStructure;
        }

        public override void WriteValue(ChannelConfigStructure value)
        {
            _payloadStructure = value;
        }

        public UInt32 GetFlags()
        {
            return _payloadStructure.Flags;
        }

        public void SetFlags(UInt32 value)
        {
            _payloadStructure.Flags = value;
        }

        public PayloadList GetPullUpEnabled()
        {
            // The cached list is refilled in place rather than replaced, so a caller still holding
            // an earlier returned list sees the current mask.
            var orderedValues = GetChannelListOrderedValues(_payloadStructure.channelMasks.PullUpEnabledMask);
            _pullUpEnabled.Clear();
            _pullUpEnabled.AddRange(orderedValues);
            return _pullUpEnabled;
        }

        public void SetPullUpEnabled(PayloadList value)
        {
            _pullUpEnabled = value;
            // Every element must be a bool, or the cast throws. More than 16 entries would not fit
            // the 2-byte buffer in GetChannelListByteArray. For example, [true, false, true] sets
            // bits 0 and 2, giving a mask of 5.
            bool[] boolArray = Array.ConvertAll(value.ToArray(), element => (bool)element);
            _payloadStructure.channelMasks.PullUpEnabledMask = GetChannelListUInt16(boolArray);
        }

        // has been made to just update itself
        private void PullUpListChanged(Object sender, EventArgs e)
        {
            SetPullUpEnabled((PayloadList)sender);
        }

        public PayloadList GetSineNotSquare()
        {
            var orderedValues = GetChannelListOrderedValues(this._payloadStructure.channelMasks.SineNotSquareMask);
            this._sineNotSquare.Clear();
            this._sineNotSquare.AddRange(orderedValues);
            return this._sineNotSquare;
        }

        public void SetSineNotSquare(PayloadList value)
        {
            _sineNotSquare = value;
            bool[] boolArray = Array.ConvertAll(value.ToArray(), element => (bool)element);
            this._payloadStructure.channelMasks.SineNotSquareMask = GetChannelListUInt16(boolArray);
        }

        // has been made to just update itself
        private void SineNotSquareListChanged(Object sender, EventArgs e)
        {
            SetSineNotSquare((PayloadList)sender);
        }


        public PayloadList GetFastFilterEnabled()
        {
            var orderedValues = GetChannelListOrderedValues(this._payloadStructure.channelMasks.FastFilterEnabledMask);
            this._fastFilterEnabled.Clear();
            this._fastFilterEnabled.AddRange(orderedValues);
            return this._fastFilterEnabled;
        }

        public void SetFastFilterEnabled(PayloadList value)
        {
            this._fastFilterEnabled = value;
            bool[] boolArray = Array.ConvertAll(value.ToArray(), element => (bool)element);
            this._payloadStructure.channelMasks.FastFilterEnabledMask = GetChannelListUInt16(boolArray);
        }

        // has been made to just update itself
        private void FastFilterEnabledListChanged(Object sender, EventArgs e)
        {
            SetFastFilterEnabled((PayloadList)sender);
        }

        public PayloadList GetExcitationModes()
        {
            var orderedValues = new SVChannelExcitationMode[ANALOG_BUILTIN_CHANNELS];
            for (var i = 0; i < ANALOG_BUILTIN_CHANNELS; i++)
            {
                // The mode is decoded from the excitation byte through Conversion.BitPackToUInt.
                // The bit placement it must match is the one SetExcitationModes writes.
                var temp = (int) Conversion.BitPackToUInt(new[] { _payloadStructure.excitations[i].Value }, 0, 0, 3);
                orderedValues[i] = (SVChannelExcitationMode) temp;
            }
            _excitationModes.Clear();
            _excitationModes.AddRange(orderedValues);
            return _excitationModes;
        }

        public void SetExcitationModes(PayloadList value)
        {
            // The list needs at least 7 entries, since indexes 0–6 are read.
            _excitationModes = value;
            for (var i = 0; i < ANALOG_BUILTIN_CHANNELS; i++)
            {
                // BitArray index 0 is the least significant bit. Mode bits 0–2 are copied into
                // byte bits 5–7, bit 0 is cleared, and bits 1–4 (the excitation value) are kept.
                // For example, mode 5 (binary 101) on a zero byte sets bits 7 and 5, giving 0xA0.
                var excitationModeBitArray = new BitArray(new[] { (byte)(SVChannelExcitationMode)value[i] });
                var updateValueBitArray = new BitArray(new[] { _payloadStructure.excitations[i].Value });
                updateValueBitArray[7] = excitationModeBitArray[2];
                updateValueBitArray[6] = excitationModeBitArray[1];
                updateValueBitArray[5] = excitationModeBitArray[0];
                updateValueBitArray[0] = false;
                var outputArray = new byte[1];
                updateValueBitArray.CopyTo(outputArray, 0);
                _payloadStructure.excitations[i].Value = outputArray[0];
            }
        }

        // has been made to just update itself
        private void ExcitationModeListChanged(Object sender, EventArgs e)
        {
            SetExcitationModes((PayloadList)sender);
        }

        public PayloadList GetExcitationValues()
        {
            var orderedValues = new SVChannelExcitation[ANALOG_BUILTIN_CHANNELS];
            for (var i = 0; i < ANALOG_BUILTIN_CHANNELS; i++)
            {
                // The value is decoded through Conversion.BitPackToUInt. The bit placement it must
                // match is the one SetExcitationValues writes.
                var temp = Conversion.BitPackToUInt(new[] { _payloadStructure.excitations[i].Value }, 0, 3, 4);
                orderedValues[i] = (SVChannelExcitation) temp;
            }
            _excitationValues.Clear();
            _excitationValues.AddRange(orderedValues);
            return _excitationValues;
        }

        public void SetExcitationValues(PayloadList value)
        {
            _excitationValues = value;
            for (var i = 0; i < ANALOG_BUILTIN_CHANNELS; i++)
            {
                // Value bits 0–3 go into byte bits 1–4, bit 0 is cleared, and the mode bits 5–7
                // are kept, so modes and values can be set in either order. For example, value 3
                // written over 0xA0 sets bits 1 and 2, giving 0xA6.
                var excitationValueBitArray = new BitArray(new[] { (byte)(SVChannelExcitation)value[i] });
                var updateValueBitArray = new BitArray(new[] { _payloadStructure.excitations[i].Value });
                updateValueBitArray[4] = excitationValueBitArray[3];
                updateValueBitArray[3] = excitationValueBitArray[2];
                updateValueBitArray[2] = excitationValueBitArray[1];
                updateValueBitArray[1] = excitationValueBitArray[0];
                updateValueBitArray[0] = false;
                var outputArray = new byte[1];
                updateValueBitArray.CopyTo(outputArray, 0);
                _payloadStructure.excitations[i].Value = outputArray[0];
            }
        }

        // has been made to just update itself
        private void ExcitationValuesListChanged(Object sender, EventArgs e)
        {
            SetExcitationValues((PayloadList)sender);
        }

        public PayloadList GetAnalogModes()
        {
            // The list is filled from the struct's own array, so after WriteValue it reflects the
            // decoded payload.
            var orderedValues = this._payloadStructure.analogModes;
            this._analogModes.Clear();
            this._analogModes.AddRange(orderedValues);
            return this._analogModes;
        }

        public void SetAnalogModes(PayloadList value)
        {
            this._analogModes = value;
            // The struct array is replaced by a new array with as many entries as the list. To
            // match the 14-entry layout, the list should keep 14 entries.
            SVAnalogMode[] svAnalogModes = Array.ConvertAll(value.ToArray(), element => (SVAnalogMode)element);

            this._payloadStructure.analogModes = svAnalogModes;
        }

        // has been made to just update itself
        private void AnalogModeListChanged(Object sender, EventArgs e)
        {
            SetAnalogModes((PayloadList)sender);
        }

        /// <summary>
        /// Using the Available Channels returned by the surveyor (in the UInt32 global available_channels) create an ordered list of channel states.
        /// </summary>
        /// <param name="activeChannels">the bit array of active channels from the surveyor</param>
        /// <returns>list of binary states</returns>
        private bool[] GetChannelListOrderedValues(ushort activeChannels)
        {
            var boolArray = new bool[DIGITAL_CHANNELS];
            // BitConverter.GetBytes follows machine byte order. On a little-endian machine,
            // BitArray bit i is bit i of the mask, so a mask of 5 marks channels 0 and 2.
            var channelArray = new BitArray(BitConverter.GetBytes(activeChannels));
            for (var i = 0; i < DIGITAL_CHANNELS; i++)
            {
                boolArray[i] = channelArray.Get(i);
            }

            return boolArray;
        }

        /// <summary>
        /// Using the bool Available Channels returned by the surveyor create an ordered list of channel states.
        /// </summary>
        /// <param name="boolChannels">A list of booleans consistaing of the boolean state of all channels</param>
        /// <returns>UInt16 value representing the bitmap state</returns>
        private UInt16 GetChannelListUInt16(bool[] boolChannels)
        {
            // Rebuilds the mask from the 2 bytes with BitConverter, so the same byte order applies
            // in both directions.
            return BitConverter.ToUInt16(GetChannelListByteArray(boolChannels), 0);
        }

        /// <summary>
        /// Using the bool Available Channels returned by the surveyor (in the bool[] global availableChannels) create an ordered list of channel states.
        /// </summary>
        /// <param name="boolChannels">A list of booleans consistaing of the boolean state of all channels</param>
        /// <returns>Byte array representing  bitmap state</returns>
        private byte[] GetChannelListByteArray(bool[] boolChannels)
        {
            var outputArray = new byte[2];
            var channelArray = new BitArray(boolChannels);
            channelArray.CopyTo(outputArray, 0);
            return outputArray;
        }
    }
}

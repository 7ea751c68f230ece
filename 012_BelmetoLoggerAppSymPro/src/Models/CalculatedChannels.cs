/*
 * Builds the ten calculated logger channels, numbered 100 through 109, as ChannelRates entries. If
 * either the descriptor array or the rate array is null, every channel gets the same fixed default
 * setup. Otherwise each channel takes its description, units, function and rates from the array
 * entries at the same position, plus the source channels its math function needs. Each channel
 * then has its watch properties set, gets validation when it has both a function and a data mode,
 * and has its loading flag cleared; one message box follows if any descriptor function is above
 * the highest defined enum value.
 */
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.Logger.Communication;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class CalculatedChannels
    {
        #region Contructor 
        public CalculatedChannels()
        {

        }
        #endregion

        #region Methods

        /// <summary>
        /// Generate calculated channels and create a list of channel rates for calculated channels
        /// </summary>
        /// <param name="symProSite"></param>
        /// <param name="calculatedDescriptors"></param>
        /// <param name="channelRates"></param>
        /// <param name="allChannelRates"></param>
        /// <returns>list of channel rates for calculated channels</returns>
        public static List<ChannelRates> GenerateChannels(ISymPROSite symProSite, CalculatedDescriptor[] calculatedDescriptors, ChannelRate[] channelRates, ChannelRatesCollection allChannelRates)
        {
            // Position in both input arrays and in the result list; it runs 0 to 9 alongside ch,
            // so non-null arrays need at least ten entries.
            int index = 0;
            List<ChannelRates> calculatedChannels = new List<ChannelRates>();
            ChannelDataModeConverter channelDataModeConverter = new ChannelDataModeConverter();
            // Enum.GetValues returns members sorted by value, so this is the highest defined
            // function; a larger descriptor value matches no known member.
            CalculatedMathFunction lastMathFunction =  Enum.GetValues(typeof(CalculatedMathFunction)).Cast<CalculatedMathFunction>().Last();
            bool isUpdateLogger = false;
           
            // Ten iterations; Index is one below the channel number, so channel 100 gets Index 99
            // and channel 109 gets Index 108.
            for (ushort ch = 100; ch <= 109; ch++)
            {
                // Neither array changes inside the loop, so either all ten channels take the
                // defaults or none do.
                if (calculatedDescriptors == null || channelRates == null)
                {
                   calculatedChannels.Add(new ChannelRates(allChannelRates)
                   {
                       Index = ch - 1,
                       Channel = ch,
                       ChannelType = SVChannelType.Calculation,
                       IsVisible = true,
                       DataMode = SVDataMode.None,
                       DataType = SVDataType.Anem,
                       Description = string.Empty,
                       Slope = 1,
                       Offset = 0,
                       Pullup = false,
                       Coil = true,
                       IsMetric = true,
                       SCMType = SVSCMTYPE.None,
                       DataPointPeriodSec = 600,
                       AnalogMode = SVAnalogMode.Voltage
                   });
                   
                   
                }
                else
                {
                    ChannelRates calculatedChannel = new ChannelRates(allChannelRates)
                    {
                        AppSite = symProSite,
                        Index = ch - 1,
                        Channel = ch,
                        ChannelType = SVChannelType.Calculation,
                        IsVisible = true,
                        DataType = channelRates[index].DataType,
                        Description = calculatedDescriptors[index].Description,
                        Units = calculatedDescriptors[index].Units,
                        CalculationType = calculatedDescriptors[index].Function,
                        CalculatedDataType = calculatedDescriptors[index].DataType,
                        DataPointPeriodSec = channelRates[index].DataPointPeriodSec,
                        SampleRateMs = channelRates[index].SampleRateMs
                    };

                    // The flag only ever becomes true, so several unknown functions still produce
                    // a single message after the loop.
                    if (calculatedDescriptors[index].Function > lastMathFunction)
                    {
                        isUpdateLogger = true;  
                    }

                    // Only Dni, Ratio/Albedo and DailySum/DailyInsolation get source channels
                    // copied here; None and any other function add none.
                    if (calculatedChannel.CalculationType == CalculatedMathFunction.None)
                    {
                        // No Source ChannelsnAdded
                    }
                    else if (calculatedChannel.CalculationType == CalculatedMathFunction.Dni)
                    {
                        // 4.2501 Recalculate GHI 
                        calculatedChannel.GhiSourceChannel = calculatedDescriptors[index].GHIChannel;
                        calculatedChannel.DifSourceChannel = calculatedDescriptors[index].DIFChannel;
                    }
                    else if (calculatedChannel.CalculationType == CalculatedMathFunction.Ratio || calculatedChannel.CalculationType == CalculatedMathFunction.Albedo)
                    {
                        // 4.2554 Difference Ratio
                        calculatedChannel.NumeratorSourceChannel = calculatedDescriptors[index].NumeratorChannel;
                        calculatedChannel.DenominatorSourceChannel = calculatedDescriptors[index].DenominatorChannel;
                    }
                    else if (calculatedChannel.CalculationType == CalculatedMathFunction.DailySum || calculatedChannel.CalculationType == CalculatedMathFunction.DailyInsolation)
                    {
                        // 4.2556 Difference Over Interval
                        // 4.2557 Difference Mean Over Interval
                        calculatedChannel.InputChannel = calculatedDescriptors[index].InputChannel;
                    }

                    calculatedChannels.Add(calculatedChannel);
                    // The channel was just added at position index, so this reaches the same
                    // object; the data mode comes from the two enable flags of the matching rate
                    // entry.
                    calculatedChannels[index].DataMode =  channelDataModeConverter.ConvertBoolsToDataMode(channelRates[index].IsStatisticalDataEnabled, channelRates[index].IsRawSampleEnabled);
                }

                // Runs for both default and loaded channels, after all properties, including
                // DataMode, are assigned.
                calculatedChannels[index].SetWatchProperties();

                // Validation is applied only when the channel has a function and also a data mode
                // other than None.
                if (calculatedChannels[index].CalculationType != CalculatedMathFunction.None)
                {
                    if (calculatedChannels[index].DataMode != SVDataMode.None)
                    {
                        calculatedChannels[index].SetCalculatedChannelValidation();
                    }
                }
                // Cleared last, once every property for this channel has been set.
                calculatedChannels[index].LoadingValuesFromLogger = false;
                index++;
            }

            if (isUpdateLogger)
            {
                // The text is looked up by this key rather than written inline.
                MessageBox.Show(App.GetUIString("ValidationMinimumFW4_2.354", false));
            }
            
            // The list holds ten entries, in channel order 100 to 109.
            return calculatedChannels;
        }
        #endregion
    }
}

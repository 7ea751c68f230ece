/*
 * Abstract base for channel models that adds derived flags about calculated channels. Subclasses
 * supply the connection, cache and sensor-history state, the channel number and the
 * CalculationType, and the base combines them into read-only predicates and a localized help text.
 * Every IsCalculation* flag needs both IsCalculatedChannel and a matching CalculationType, so a
 * non-calculated channel reports false whatever its CalculationType holds. The
 * *SourceChannelDisplay and CalculationTypeDisplay strings are plain settable properties with no
 * tie to the computed flags.
 */
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Models;

public abstract class ChannelRatesCalculatedBase : DirtyableObject
{
	public abstract bool IsConnected { get; set; }

	public abstract bool IsCached { get; set; }

	public abstract bool IsCalculatedChannel { get; }

	public abstract bool IsSensorHistory { get; set; }

	public abstract bool IsConnectedAndNotSensorHistory { get; }

	public string GhiSourceChannelDisplay { get; set; }

	public string DifSourceChannelDisplay { get; set; }

	public string NumeratorSourceChannelDisplay { get; set; }

	public string DenominatorSourceChannelDisplay { get; set; }

	public string InputSourceChannelDisplay { get; set; }

	public string CalculationTypeDisplay { get; set; }

	/// <summary>
	/// True when either subclass flag is set; it is recomputed on every read, so it carries no
	/// change notification of its own.
	/// </summary>
	public bool IsCachedOrSensorHistory => IsCached || IsSensorHistory;

	/// <summary>
	/// Each of these flags checks IsCalculatedChannel first. For example, an analog channel whose
	/// CalculationType happens to be Dni still reports false.
	/// </summary>
	public bool IsCalculationDni => IsCalculatedChannel && CalculationType == CalculatedMathFunction.Dni;

	public bool IsCalculationAlbedo => IsCalculatedChannel && CalculationType == CalculatedMathFunction.Albedo;

	public bool IsCalculationRatio => IsCalculatedChannel && CalculationType == CalculatedMathFunction.Ratio;

	public bool IsCalculationInsolation => IsCalculatedChannel && CalculationType == CalculatedMathFunction.DailyInsolation;

	public bool IsCalculationDailySum => IsCalculatedChannel && CalculationType == CalculatedMathFunction.DailySum;

	/// <summary>
	/// Written as a short-circuit: it returns true when Albedo matches and otherwise falls back to
	/// the Ratio check.
	/// </summary>
	public bool IsCalculationAlbedoOrRatio
	{
		get
		{
			if (!IsCalculationAlbedo)
			{
				return IsCalculationRatio;
			}
			return true;
		}
	}

	/// <summary>
	/// True for Dni, Albedo, Ratio, DailyInsolation and DailySum; GHI and DIF are the calculation types
	/// left out.
	/// </summary>
	public bool IsCalculationDniOrAlbedoOrRatioOrSumChannel
	{
		get
		{
			if (!IsCalculationAlbedoOrRatio && !IsCalculationDni && !IsCalculationInsolation)
			{
				return IsCalculationDailySum;
			}
			return true;
		}
	}

	public abstract int ChannelNumber { get; }

	public abstract CalculatedMathFunction CalculationType { get; set; }

	/// <summary>
	/// Groups the two time-accumulating types. For DailyInsolation it returns true directly, and
	/// for anything else it gives the DailySum result.
	/// </summary>
	public bool IsCalculationInsolationOrSum
	{
		get
		{
			if (!IsCalculationInsolation)
			{
				return IsCalculationDailySum;
			}
			return true;
		}
	}

	/// <summary>
	/// Unlike the IsCalculation* flags, this switch does not check IsCalculatedChannel, so any
	/// channel gets the text that matches its CalculationType. Values outside the seven listed
	/// types give an empty string.
	/// </summary>
	public string ChannelTypeHelpText
	{
		get
		{
			return CalculationType switch
			{
				CalculatedMathFunction.Dni => App.GetUIString("Portal_NaturalLight_DNI", forceEnglish: false), 
				CalculatedMathFunction.GHI => App.GetUIString("Portal_NaturalLight_InstantaneousGHI", forceEnglish: false), 
				CalculatedMathFunction.DIF => App.GetUIString("Portal_NaturalLight_DIF", forceEnglish: false), 
				CalculatedMathFunction.Albedo => App.GetUIString("Portal_NaturalLight_Albedo", forceEnglish: false), 
				CalculatedMathFunction.Ratio => App.GetUIString("Portal_NaturalLight_Ratio", forceEnglish: false), 
				CalculatedMathFunction.DailyInsolation => App.GetUIString("Portal_NaturalLight_TimeAveragedGHITooltip", forceEnglish: false), 
				CalculatedMathFunction.DailySum => App.GetUIString("Portal_NaturalLight_DailySumLabel", forceEnglish: false), 
				_ => string.Empty, 
			};
		}
	}

	protected ChannelRatesCalculatedBase()
	{
	}
}

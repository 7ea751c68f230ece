using System;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    /// <summary>
    /// Data structure class for the logger's sensor data rollup.
    /// </summary>
    public class DailySVLogger : DataPoint
    {
        /// <summary>
        /// Gets/sets the mode flag for the logger.
        /// </summary>
		private Int32 mode;

        /// <summary>
        /// Gets/sets the max value of the ADC sensor on the logger.
        /// </summary>
		private Int32 adcMaxValue;

        /// <summary>
        /// Gets/sets the reference voltage used by the ADC sensor.
        /// </summary>
		private double adcRefVoltage;

        /// <summary>
        /// Gets/sets the excitation pulse duration in milliseconds.
        /// </summary>
		private Int32 excPulseDurationMs;

        /// <summary>
        /// Gets/sets the pullup flag for the first excitation channel.
        /// </summary>
		private bool pullUp1;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the first excitation channel.
        /// </summary>
		private bool sineNotSquare1;

        /// <summary>
        /// Gets/sets the filtering speed flag for the first excitation channel.
        /// </summary>
		private bool fastFilter1;

        /// <summary>
        /// Gets/sets the pullup flag for the second excitation channel.
        /// </summary>
		private bool pullUp2;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the second excitation channel.
        /// </summary>
		private bool sineNotSquare2;

        /// <summary>
        /// Gets/sets the filter speed flag for the second excitation channel.
        /// </summary>
		private bool fastFilter2;

        /// <summary>
        /// Gets/sets the pullup flag for the third excitation channel.
        /// </summary>
		private bool pullUp3;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the third excitation channel.
        /// </summary>
		private bool sineNotSquare3;

        /// <summary>
        /// Gets/sets the filter speed flag for the third excitation channel.
        /// </summary>
		private bool fastFilter3;

        /// <summary>
        /// Gets/sets the pullup flag for the fourth excitation channel.
        /// </summary>
		private bool pullUp4;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the fourth excitation channel.
        /// </summary>
		private bool sineNotSquare4;

        /// <summary>
        /// Gets/sets the filter speed flag for the fourth excitation channel.
        /// </summary>
		private bool fastFilter4;

        /// <summary>
        /// Gets/sets the pullup flag for the fifth excitation channel.
        /// </summary>
		private bool pullUp5;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the fifth excitation channel.
        /// </summary>
		private bool sineNotSquare5;

        /// <summary>
        /// Gets/sets the filter speed flag for the fifth excitation channel.
        /// </summary>
		private bool fastFilter5;

        /// <summary>
        /// Gets/sets the pullup flag for the sixth excitation channel.
        /// </summary>
		private bool pullUp6;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the sixth excitation channel.
        /// </summary>
		private bool sineNotSquare6;

        /// <summary>
        /// Gets/sets the filter speed flag for the sixth excitation channel.
        /// </summary>
		private bool fastFilter6;

        /// <summary>
        /// Gets/sets the pullup flag for the seventh excitation channel.
        /// </summary>
		private bool pullUp7;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the seventh excitation channel.
        /// </summary>
		private bool sineNotSquare7;

        /// <summary>
        /// Gets/sets the filter speed flag for the seventh excitation channel.
        /// </summary>
		private bool fastFilter7;

        /// <summary>
        /// Gets/sets the pullup flag for the eighth excitation channel.
        /// </summary>
		private bool pullUp8;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the eighth excitation channel.
        /// </summary>
		private bool sineNotSquare8;

        /// <summary>
        /// Gets/sets the filter speed flag for the eighth excitation channel.
        /// </summary>
		private bool fastFilter8;

        /// <summary>
        /// Gets/sets the pullup flag for the ninth excitation channel.
        /// </summary>
		private bool pullUp9;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the ninth excitation channel.
        /// </summary>
		private bool sineNotSquare9;

        /// <summary>
        /// Gets/sets the filter speed flag for the ninth excitation channel.
        /// </summary>
		private bool fastFilter9;

        /// <summary>
        /// Gets/sets the pullup flag for the tenth excitation channel.
        /// </summary>
		private bool pullUp10;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the tenth excitation channel.
        /// </summary>
		private bool sineNotSquare10;

        /// <summary>
        /// Gets/sets the filter speed flag for the tenth excitation channel.
        /// </summary>
		private bool fastFilter10;

        /// <summary>
        /// Gets/sets the pullup flag for the eleventh excitation channel.
        /// </summary>
		private bool pullUp11;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the eleventh excitation channel.
        /// </summary>
		private bool sineNotSquare11;

        /// <summary>
        /// Gets/sets the filter speed flag for the eleventh excitation channel.
        /// </summary>
		private bool fastFilter11;

        /// <summary>
        /// Gets/sets the pullup flag for the twelfth excitation channel.
        /// </summary>
		private bool pullUp12;

        /// <summary>
        /// Gets/sets the sinewave/squarewave flag for the twelfth excitation channel.
        /// </summary>
		private bool sineNotSquare12;

        /// <summary>
        /// Gets/sets the filter speed flag for the twelfth excitation channel.
        /// </summary>
		private bool fastFilter12;

        /// <summary>
        /// Gets/sets the mode of excitation channel 13.
        /// </summary>
		private byte excMode13;

        /// <summary>
        /// Gets/sets the value of excitation channel 13.
        /// </summary>
		private byte excValue13;

        /// <summary>
        /// Gets/sets the mode of excitation channel 14.
        /// </summary>
		private byte excMode14;

        /// <summary>
        /// Gets/sets the value of excitation channel 14.
        /// </summary>
		private byte excValue14;

        /// <summary>
        /// Gets/sets the mode of excitation channel 15.
        /// </summary>
		private byte excMode15;

        /// <summary>
        /// Gets/sets the value of excitation channel 15.
        /// </summary>
		private byte excValue15;

        /// <summary>
        /// Gets/sets the mode of excitation channel 16.
        /// </summary>
		private byte excMode16;

        /// <summary>
        /// Gets/sets the value of excitation channel 16.
        /// </summary>
		private byte excValue16;

        /// <summary>
        /// Gets/sets the mode of excitation channel 17.
        /// </summary>
		private byte excMode17;

        /// <summary>
        /// Gets/sets the value of excitation channel 17.
        /// </summary>
		private byte excValue17;

        /// <summary>
        /// Gets/sets the mode of excitation channel 18.
        /// </summary>
		private byte excMode18;

        /// <summary>
        /// Gets/sets the value of excitation channel 18.
        /// </summary>
		private byte excValue18;

        /// <summary>
        /// Gets/sets the mode of excitation channel 19.
        /// </summary>
		private byte excMode19;

        /// <summary>
        /// Gets/sets the value of excitation channel 19.
        /// </summary>
		private byte excValue19;

        /// <summary>
        /// Gets/sets the mode of analog channel 13.
        /// </summary>
		private byte analogMode13;

        /// <summary>
        /// Gets/sets the mode of analog channel 14.
        /// </summary>
		private byte analogMode14;

        /// <summary>
        /// Gets/sets the mode of analog channel 15.
        /// </summary>
		private byte analogMode15;

        /// <summary>
        /// Gets/sets the mode of analog channel 16.
        /// </summary>
		private byte analogMode16;

        /// <summary>
        /// Gets/sets the mode of analog channel 17.
        /// </summary>
		private byte analogMode17;

        /// <summary>
        /// Gets/sets the mode of analog channel 18.
        /// </summary>
		private byte analogMode18;

        /// <summary>
        /// Gets/sets the mode of analog channel 19.
        /// </summary>
		private byte analogMode19;

        /// <summary>
        /// Gets/sets the mode of analog channel 20.
        /// </summary>
		private byte analogMode20;

        /// <summary>
        /// Gets/sets the mode of analog channel 21.
        /// </summary>
		private byte analogMode21;

        /// <summary>
        /// Gets/sets the mode of analog channel 22.
        /// </summary>
		private byte analogMode22;

        /// <summary>
        /// Gets/sets the mode of analog channel 23.
        /// </summary>
		private byte analogMode23;

        /// <summary>
        /// Gets/sets the mode of analog channel 24.
        /// </summary>
		private byte analogMode24;

        /// <summary>
        /// Gets/sets the mode of analog channel 25.
        /// </summary>
		private byte analogMode25;

        /// <summary>
        /// Gets/sets the mode of analog channel 26.
        /// </summary>
		private byte analogMode26;

        /// <summary>
        /// Gets/sets the status of SCM channel 20.
        /// </summary>
		private byte scmStatus20;

        /// <summary>
        /// Gets/sets the status of SCM channel 21.
        /// </summary>
		private byte scmStatus21;

        /// <summary>
        /// Gets/sets the status of SCM channel 22.
        /// </summary>
		private byte scmStatus22;

        /// <summary>
        /// Gets/sets the status of SCM channel 23.
        /// </summary>
		private byte scmStatus23;

        /// <summary>
        /// Gets/sets the status of SCM channel 24.
        /// </summary>
		private byte scmStatus24;

        /// <summary>
        /// Gets/sets the status of SCM channel 25.
        /// </summary>
		private byte scmStatus25;

        /// <summary>
        /// Gets/sets the status of SCM channel 26.
        /// </summary>
		private byte scmStatus26;

        /// <summary>
        /// Gets/sets the wiring panel type.
        /// </summary>
		private byte wiringPanelType;

        /// <summary>
        /// Gets/sets the site number.
        /// </summary>
		private Int32 siteNumber;

        /// <summary>
        /// Gets/sets the site description.
        /// </summary>
		private String siteDescription;

        /// <summary>
        /// Gets/sets the site location.
        /// </summary>
		private String location;

        /// <summary>
        /// Gets/sets the project name.
        /// </summary>
		private String project;

        /// <summary>
        /// Gets/sets the logger's degrees of latitude.
        /// </summary>
		private double degLat;

        /// <summary>
        /// Gets/sets the logger's degrees of longitude.
        /// </summary>
		private double degLon;

        /// <summary>
        /// Gets/sets the logger's altitude in meters.
        /// </summary>
		private Int32 altInMeters;

        /// <summary>
        /// Gets/sets the logger's time zone in quarter-hours.
        /// </summary>
		private Int32 timeZoneQuarterHour;

        /// <summary>
        /// Gets/sets the units measured by the logger.
        /// </summary>
		private byte units;

        /// <summary>
        /// Gets/sets the logger's PCB version.
        /// </summary>
		private Int32 loggerPCB;

        /// <summary>
        /// Gets/sets the logger's FG version.
        /// </summary>
		private Int32 loggerFG;

        /// <summary>
        /// Gets/sets the logger's iPack type.
        /// </summary>
		private Int32 iPackType;

        /// <summary>
        /// Gets/sets the logger's iPack firmware version.
        /// </summary>
		private Int32 iPackFW;

        /// <summary>
        /// Gets/sets the logger's iPack serial number.
        /// </summary>
		private Int32 iPackSerial;

        /// <summary>
        /// Gets/sets the logger's iPack PCB version.
        /// </summary>
		private Int32 iPackPCB;

        /// <summary>
        /// Gets/sets the logger's iPack FG version.
        /// </summary>
		private Int32 iPackFG;

        /// <summary>
        /// Gets/sets the logger's counter firmware version.
        /// </summary>
		private Int32 counterFW;

        /// <summary>
        /// Gets/sets the package associated with this logger
        /// </summary>
		private Package package;

        /// <summary>
        /// Initializes a new instance of the DailySVLogger class.
        /// </summary>
		public DailySVLogger()
		{
		}
		/// <summary>
		/// Gets or Sets Mode
		/// </summary>
		/// <value> 
		/// The Mode.
		/// </value>
		public Int32 Mode
		{
			// Mode is a plain integer, and this class gives no meaning to any particular value.
			get
			{
				return this.mode;
			}

			set
			{
				this.mode = value;
			}
		}
		/// <summary>
		/// Gets or Sets ADCMaxValue
		/// </summary>
		/// <value> 
		/// The ADCMaxValue.
		/// </value>
		public Int32 ADCMaxValue
		{
			// ADCMaxValue starts at zero. Code that divides by it to turn ADC counts into volts
			// must set it first, or guard against zero.
			get
			{
				return this.adcMaxValue;
			}

			set
			{
				this.adcMaxValue = value;
			}
		}
		/// <summary>
		/// Gets or Sets ADCRefVoltage
		/// </summary>
		/// <value> 
		/// The ADCRefVoltage.
		/// </value>
		public Double ADCRefVoltage
		{
			// The reference voltage is stored unchecked. A zero or negative value passes straight
			// through to anything that scales with it.
			get
			{
				return this.adcRefVoltage;
			}

			set
			{
				this.adcRefVoltage = value;
			}
		}

		/// <summary>
		/// Gets or Sets ExcPulseDurationMs
		/// </summary>
		/// <value> 
		/// The ExcPulseDurationMs.
		/// </value>
		public Int32 ExcPulseDurationMs
		{
			// The pulse duration is in whole milliseconds. Negative values are not rejected.
			get
			{
				return this.excPulseDurationMs;
			}

			set
			{
				this.excPulseDurationMs = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp1
		/// </summary>
		/// <value> 
		/// The PullUp1.
		/// </value>
		public Boolean PullUp1
		{
			// Channels 1 to 12 each have three independent flags: PullUp, SineNotSquare and
			// FastFilter. Any combination of the three can be stored. All of them start out false.
			get
			{
				return this.pullUp1;
			}

			set
			{
				this.pullUp1 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare1
		/// </summary>
		/// <value> 
		/// The SineNotSquare1.
		/// </value>
		public Boolean SineNotSquare1
		{
			// When true, this selects a sine wave. False means a square wave, and that is also the
			// default when nothing has been set.
			get
			{
				return this.sineNotSquare1;
			}

			set
			{
				this.sineNotSquare1 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter1
		/// </summary>
		/// <value> 
		/// The FastFilter1.
		/// </value>
		public Boolean FastFilter1
		{
			get
			{
				return this.fastFilter1;
			}

			set
			{
				this.fastFilter1 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp2
		/// </summary>
		/// <value> 
		/// The PullUp2.
		/// </value>
		public Boolean PullUp2
		{
			get
			{
				return this.pullUp2;
			}

			set
			{
				this.pullUp2 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare2
		/// </summary>
		/// <value> 
		/// The SineNotSquare2.
		/// </value>
		public Boolean SineNotSquare2
		{
			get
			{
				return this.sineNotSquare2;
			}

			set
			{
				this.sineNotSquare2 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter2
		/// </summary>
		/// <value> 
		/// The FastFilter2.
		/// </value>
		public Boolean FastFilter2
		{
			get
			{
				return this.fastFilter2;
			}

			set
			{
				this.fastFilter2 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp3
		/// </summary>
		/// <value> 
		/// The PullUp3.
		/// </value>
		public Boolean PullUp3
		{
			get
			{
				return this.pullUp3;
			}

			set
			{
				this.pullUp3 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare3
		/// </summary>
		/// <value> 
		/// The SineNotSquare3.
		/// </value>
		public Boolean SineNotSquare3
		{
			get
			{
				return this.sineNotSquare3;
			}

			set
			{
				this.sineNotSquare3 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter3
		/// </summary>
		/// <value> 
		/// The FastFilter3.
		/// </value>
		public Boolean FastFilter3
		{
			get
			{
				return this.fastFilter3;
			}

			set
			{
				this.fastFilter3 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp4
		/// </summary>
		/// <value> 
		/// The PullUp4.
		/// </value>
		public Boolean PullUp4
		{
			get
			{
				return this.pullUp4;
			}

			set
			{
				this.pullUp4 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare4
		/// </summary>
		/// <value> 
		/// The SineNotSquare4.
		/// </value>
		public Boolean SineNotSquare4
		{
			get
			{
				return this.sineNotSquare4;
			}

			set
			{
				this.sineNotSquare4 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter4
		/// </summary>
		/// <value> 
		/// The FastFilter4.
		/// </value>
		public Boolean FastFilter4
		{
			get
			{
				return this.fastFilter4;
			}

			set
			{
				this.fastFilter4 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp5
		/// </summary>
		/// <value> 
		/// The PullUp5.
		/// </value>
		public Boolean PullUp5
		{
			get
			{
				return this.pullUp5;
			}

			set
			{
				this.pullUp5 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare5
		/// </summary>
		/// <value> 
		/// The SineNotSquare5.
		/// </value>
		public Boolean SineNotSquare5
		{
			get
			{
				return this.sineNotSquare5;
			}

			set
			{
				this.sineNotSquare5 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter5
		/// </summary>
		/// <value> 
		/// The FastFilter5.
		/// </value>
		public Boolean FastFilter5
		{
			get
			{
				return this.fastFilter5;
			}

			set
			{
				this.fastFilter5 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp6
		/// </summary>
		/// <value> 
		/// The PullUp6.
		/// </value>
		public Boolean PullUp6
		{
			get
			{
				return this.pullUp6;
			}

			set
			{
				this.pullUp6 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare6
		/// </summary>
		/// <value> 
		/// The SineNotSquare6.
		/// </value>
		public Boolean SineNotSquare6
		{
			get
			{
				return this.sineNotSquare6;
			}

			set
			{
				this.sineNotSquare6 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter6
		/// </summary>
		/// <value> 
		/// The FastFilter6.
		/// </value>
		public Boolean FastFilter6
		{
			get
			{
				return this.fastFilter6;
			}

			set
			{
				this.fastFilter6 = value;
			}
		}

		/// <summary>
		/// Gets or Sets PullUp7
		/// </summary>
		/// <value> 
		/// The PullUp7.
		/// </value>
		public Boolean PullUp7
		{
			get
			{
				return this.pullUp7;
			}

			set
			{
				this.pullUp7 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare7
		/// </summary>
		/// <value> 
		/// The SineNotSquare7.
		/// </value>
		public Boolean SineNotSquare7
		{
			get
			{
				return this.sineNotSquare7;
			}

			set
			{
				this.sineNotSquare7 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter7
		/// </summary>
		/// <value> 
		/// The FastFilter7.
		/// </value>
		public Boolean FastFilter7
		{
			get
			{
				return this.fastFilter7;
			}

			set
			{
				this.fastFilter7 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp8
		/// </summary>
		/// <value> 
		/// The PullUp8.
		/// </value>
		public Boolean PullUp8
		{
			get
			{
				return this.pullUp8;
			}

			set
			{
				this.pullUp8 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare8
		/// </summary>
		/// <value> 
		/// The SineNotSquare8.
		/// </value>
		public Boolean SineNotSquare8
		{
			get
			{
				return this.sineNotSquare8;
			}

			set
			{
				this.sineNotSquare8 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter8
		/// </summary>
		/// <value> 
		/// The FastFilter8.
		/// </value>
		public Boolean FastFilter8
		{
			get
			{
				return this.fastFilter8;
			}

			set
			{
				this.fastFilter8 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp9
		/// </summary>
		/// <value> 
		/// The PullUp9.
		/// </value>
		public Boolean PullUp9
		{
			get
			{
				return this.pullUp9;
			}

			set
			{
				this.pullUp9 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare9
		/// </summary>
		/// <value> 
		/// The SineNotSquare9.
		/// </value>
		public Boolean SineNotSquare9
		{
			get
			{
				return this.sineNotSquare9;
			}

			set
			{
				this.sineNotSquare9 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter9
		/// </summary>
		/// <value> 
		/// The FastFilter9.
		/// </value>
		public Boolean FastFilter9
		{
			get
			{
				return this.fastFilter9;
			}

			set
			{
				this.fastFilter9 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp10
		/// </summary>
		/// <value> 
		/// The PullUp10.
		/// </value>
		public Boolean PullUp10
		{
			get
			{
				return this.pullUp10;
			}

			set
			{
				this.pullUp10 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare10
		/// </summary>
		/// <value> 
		/// The SineNotSquare10.
		/// </value>
		public Boolean SineNotSquare10
		{
			get
			{
				return this.sineNotSquare10;
			}

			set
			{
				this.sineNotSquare10 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter10
		/// </summary>
		/// <value> 
		/// The FastFilter10.
		/// </value>
		public Boolean FastFilter10
		{
			get
			{
				return this.fastFilter10;
			}

			set
			{
				this.fastFilter10 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp11
		/// </summary>
		/// <value> 
		/// The PullUp11.
		/// </value>
		public Boolean PullUp11
		{
			get
			{
				return this.pullUp11;
			}

			set
			{
				this.pullUp11 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare11
		/// </summary>
		/// <value> 
		/// The SineNotSquare11.
		/// </value>
		public Boolean SineNotSquare11
		{
			get
			{
				return this.sineNotSquare11;
			}

			set
			{
				this.sineNotSquare11 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter11
		/// </summary>
		/// <value> 
		/// The FastFilter11.
		/// </value>
		public Boolean FastFilter11
		{
			get
			{
				return this.fastFilter11;
			}

			set
			{
				this.fastFilter11 = value;
			}
		}
		/// <summary>
		/// Gets or Sets PullUp12
		/// </summary>
		/// <value> 
		/// The PullUp12.
		/// </value>
		public Boolean PullUp12
		{
			get
			{
				return this.pullUp12;
			}

			set
			{
				this.pullUp12 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SineNotSquare12
		/// </summary>
		/// <value> 
		/// The SineNotSquare12.
		/// </value>
		public Boolean SineNotSquare12
		{
			get
			{
				return this.sineNotSquare12;
			}

			set
			{
				this.sineNotSquare12 = value;
			}
		}
		/// <summary>
		/// Gets or Sets FastFilter12
		/// </summary>
		/// <value> 
		/// The FastFilter12.
		/// </value>
		public Boolean FastFilter12
		{
			get
			{
				return this.fastFilter12;
			}

			set
			{
				this.fastFilter12 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcMode13
		/// </summary>
		/// <value> 
		/// The ExcMode13.
		/// </value>
		public Byte ExcMode13
		{
			// Channels 13 to 19 use a byte mode and a byte value instead of the three boolean
			// flags used by channels 1 to 12. The two schemes share no storage, so setting one
			// does not affect the other.
			get
			{
				return this.excMode13;
			}

			set
			{
				this.excMode13 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcValue13
		/// </summary>
		/// <value> 
		/// The ExcValue13.
		/// </value>
		public Byte ExcValue13
		{
			// The value is a raw byte from 0 to 255. It is not scaled here.
			get
			{
				return this.excValue13;
			}

			set
			{
				this.excValue13 = value;
			}
		}

		/// <summary>
		/// Gets or Sets ExcMode14
		/// </summary>
		/// <value> 
		/// The ExcMode14.
		/// </value>
		public Byte ExcMode14
		{
			get
			{
				return this.excMode14;
			}

			set
			{
				this.excMode14 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcValue14
		/// </summary>
		/// <value> 
		/// The ExcValue14.
		/// </value>
		public Byte ExcValue14
		{
			get
			{
				return this.excValue14;
			}

			set
			{
				this.excValue14 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcMode15
		/// </summary>
		/// <value> 
		/// The ExcMode15.
		/// </value>
		public Byte ExcMode15
		{
			get
			{
				return this.excMode15;
			}

			set
			{
				this.excMode15 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcValue15
		/// </summary>
		/// <value> 
		/// The ExcValue15.
		/// </value>
		public Byte ExcValue15
		{
			get
			{
				return this.excValue15;
			}

			set
			{
				this.excValue15 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcMode16
		/// </summary>
		/// <value> 
		/// The ExcMode16.
		/// </value>
		public Byte ExcMode16
		{
			get
			{
				return this.excMode16;
			}

			set
			{
				this.excMode16 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcValue16
		/// </summary>
		/// <value> 
		/// The ExcValue16.
		/// </value>
		public Byte ExcValue16
		{
			get
			{
				return this.excValue16;
			}

			set
			{
				this.excValue16 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcMode17
		/// </summary>
		/// <value> 
		/// The ExcMode17.
		/// </value>
		public Byte ExcMode17
		{
			get
			{
				return this.excMode17;
			}

			set
			{
				this.excMode17 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcValue17
		/// </summary>
		/// <value> 
		/// The ExcValue17.
		/// </value>
		public Byte ExcValue17
		{
			get
			{
				return this.excValue17;
			}

			set
			{
				this.excValue17 = value;
			}
		}

		/// <summary>
		/// Gets or Sets ExcMode18
		/// </summary>
		/// <value> 
		/// The ExcMode18.
		/// </value>
		public Byte ExcMode18
		{
			get
			{
				return this.excMode18;
			}

			set
			{
				this.excMode18 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcValue18
		/// </summary>
		/// <value> 
		/// The ExcValue18.
		/// </value>
		public Byte ExcValue18
		{
			get
			{
				return this.excValue18;
			}

			set
			{
				this.excValue18 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcMode19
		/// </summary>
		/// <value> 
		/// The ExcMode19.
		/// </value>
		public Byte ExcMode19
		{
			get
			{
				return this.excMode19;
			}

			set
			{
				this.excMode19 = value;
			}
		}
		/// <summary>
		/// Gets or Sets ExcValue19
		/// </summary>
		/// <value> 
		/// The ExcValue19.
		/// </value>
		public Byte ExcValue19
		{
			get
			{
				return this.excValue19;
			}

			set
			{
				this.excValue19 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode13
		/// </summary>
		/// <value> 
		/// The AnalogMode13.
		/// </value>
		public Byte AnalogMode13
		{
			// Analog modes cover channels 13 to 26, which overlaps both the excitation channels 13
			// to 19 and the SCM channels 20 to 26. A channel number in that range can therefore
			// appear in more than one group.
			get
			{
				return this.analogMode13;
			}

			set
			{
				this.analogMode13 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode14
		/// </summary>
		/// <value> 
		/// The AnalogMode14.
		/// </value>
		public Byte AnalogMode14
		{
			get
			{
				return this.analogMode14;
			}

			set
			{
				this.analogMode14 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode15
		/// </summary>
		/// <value> 
		/// The AnalogMode15.
		/// </value>
		public Byte AnalogMode15
		{
			get
			{
				return this.analogMode15;
			}

			set
			{
				this.analogMode15 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode16
		/// </summary>
		/// <value> 
		/// The AnalogMode16.
		/// </value>
		public Byte AnalogMode16
		{
			get
			{
				return this.analogMode16;
			}

			set
			{
				this.analogMode16 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode17
		/// </summary>
		/// <value> 
		/// The AnalogMode17.
		/// </value>
		public Byte AnalogMode17
		{
			get
			{
				return this.analogMode17;
			}

			set
			{
				this.analogMode17 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode18
		/// </summary>
		/// <value> 
		/// The AnalogMode18.
		/// </value>
		public Byte AnalogMode18
		{
			get
			{
				return this.analogMode18;
			}

			set
			{
				this.analogMode18 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode19
		/// </summary>
		/// <value> 
		/// The AnalogMode19.
		/// </value>
		public Byte AnalogMode19
		{
			get
			{
				return this.analogMode19;
			}

			set
			{
				this.analogMode19 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode20
		/// </summary>
		/// <value> 
		/// The AnalogMode20.
		/// </value>
		public Byte AnalogMode20
		{
			get
			{
				return this.analogMode20;
			}

			set
			{
				this.analogMode20 = value;
			}
		}

		/// <summary>
		/// Gets or Sets AnalogMode21
		/// </summary>
		/// <value> 
		/// The AnalogMode21.
		/// </value>
		public Byte AnalogMode21
		{
			get
			{
				return this.analogMode21;
			}

			set
			{
				this.analogMode21 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode22
		/// </summary>
		/// <value> 
		/// The AnalogMode22.
		/// </value>
		public Byte AnalogMode22
		{
			get
			{
				return this.analogMode22;
			}

			set
			{
				this.analogMode22 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode23
		/// </summary>
		/// <value> 
		/// The AnalogMode23.
		/// </value>
		public Byte AnalogMode23
		{
			get
			{
				return this.analogMode23;
			}

			set
			{
				this.analogMode23 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode24
		/// </summary>
		/// <value> 
		/// The AnalogMode24.
		/// </value>
		public Byte AnalogMode24
		{
			get
			{
				return this.analogMode24;
			}

			set
			{
				this.analogMode24 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode25
		/// </summary>
		/// <value> 
		/// The AnalogMode25.
		/// </value>
		public Byte AnalogMode25
		{
			get
			{
				return this.analogMode25;
			}

			set
			{
				this.analogMode25 = value;
			}
		}
		/// <summary>
		/// Gets or Sets AnalogMode26
		/// </summary>
		/// <value> 
		/// The AnalogMode26.
		/// </value>
		public Byte AnalogMode26
		{
			get
			{
				return this.analogMode26;
			}

			set
			{
				this.analogMode26 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SCMStatus20
		/// </summary>
		/// <value> 
		/// The SCMStatus20.
		/// </value>
		public Byte SCMStatus20
		{
			// SCM status is kept only for channels 20 to 26, each as a raw byte.
			get
			{
				return this.scmStatus20;
			}

			set
			{
				this.scmStatus20 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SCMStatus21
		/// </summary>
		/// <value> 
		/// The SCMStatus21.
		/// </value>
		public Byte SCMStatus21
		{
			get
			{
				return this.scmStatus21;
			}

			set
			{
				this.scmStatus21 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SCMStatus22
		/// </summary>
		/// <value> 
		/// The SCMStatus22.
		/// </value>
		public Byte SCMStatus22
		{
			get
			{
				return this.scmStatus22;
			}

			set
			{
				this.scmStatus22 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SCMStatus23
		/// </summary>
		/// <value> 
		/// The SCMStatus23.
		/// </value>
		public Byte SCMStatus23
		{
			get
			{
				return this.scmStatus23;
			}

			set
			{
				this.scmStatus23 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SCMStatus24
		/// </summary>
		/// <value> 
		/// The SCMStatus24.
		/// </value>
		public Byte SCMStatus24
		{
			get
			{
				return this.scmStatus24;
			}

			set
			{
				this.scmStatus24 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SCMStatus25
		/// </summary>
		/// <value> 
		/// The SCMStatus25.
		/// </value>
		public Byte SCMStatus25
		{
			get
			{
				return this.scmStatus25;
			}

			set
			{
				this.scmStatus25 = value;
			}
		}
		/// <summary>
		/// Gets or Sets SCMStatus26
		/// </summary>
		/// <value> 
		/// The SCMStatus26.
		/// </value>
		public Byte SCMStatus26
		{
			get
			{
				return this.scmStatus26;
			}

			set
			{
				this.scmStatus26 = value;
			}
		}
		/// <summary>
		/// Gets or Sets WiringPanelType
		/// </summary>
		/// <value> 
		/// The WiringPanelType.
		/// </value>
		public Byte WiringPanelType
		{
			// WiringPanelType is a byte code. It is stored without any check against the channel
			// settings that it may affect.
			get
			{
				return this.wiringPanelType;
			}

			set
			{
				this.wiringPanelType = value;
			}
		}
		/// <summary>
		/// Gets or Sets SiteNumber
		/// </summary>
		/// <value> 
		/// The SiteNumber.
		/// </value>
		public Int32 SiteNumber
		{
			// The site number is a plain Int32. Zero or a negative value is not rejected.
			get
			{
				return this.siteNumber;
			}

			set
			{
				this.siteNumber = value;
			}
		}
		/// <summary>
		/// Gets or Sets SiteDescription
		/// </summary>
		/// <value> 
		/// The SiteDescription.
		/// </value>
		public String SiteDescription
		{
			// The site text fields SiteDescription, Location and Project are null until they are
			// set, not empty strings. Code that reads them should allow for null.
			get
			{
				return this.siteDescription;
			}

			// Stores the string as given, with no trimming or length limit, and null is accepted.
			set
			{
				this.siteDescription = value;
			}
		}
		/// <summary>
		/// Gets or Sets Location
		/// </summary>
		/// <value> 
		/// The Location.
		/// </value>
		public String Location
		{
			get
			{
				return this.location;
			}

			set
			{
				this.location = value;
			}
		}
		/// <summary>
		/// Gets or Sets Project
		/// </summary>
		/// <value> 
		/// The Project.
		/// </value>
		public String Project
		{
			get
			{
				return this.project;
			}

			set
			{
				this.project = value;
			}
		}
		/// <summary>
		/// Gets or Sets DegLat
		/// </summary>
		/// <value> 
		/// The DegLat.
		/// </value>
		public Double DegLat
		{
			// Latitude is held in decimal degrees as a double, not in degrees, minutes and
			// seconds.
			get
			{
				return this.degLat;
			}

			// Any double is accepted here, including values outside ±90, as well as NaN.
			set
			{
				this.degLat = value;
			}
		}
		/// <summary>
		/// Gets or Sets DegLon
		/// </summary>
		/// <value> 
		/// The DegLon.
		/// </value>
		public Double DegLon
		{
			get
			{
				return this.degLon;
			}

			// Any double is accepted here, including values outside ±180. No wrap-around or
			// normalisation is applied.
			set
			{
				this.degLon = value;
			}
		}
		/// <summary>
		/// Gets or Sets AltInMeters
		/// </summary>
		/// <value> 
		/// The AltInMeters.
		/// </value>
		public Int32 AltInMeters
		{
			get
			{
				return this.altInMeters;
			}

			// Altitude is a whole number of meters, so fractions of a meter are lost before the
			// value reaches this setter. Negative values, for sites below the reference level, are
			// allowed.
			set
			{
				this.altInMeters = value;
			}
		}
		/// <summary>
		/// Gets or Sets TimeZoneQuarterHour
		/// </summary>
		/// <value> 
		/// The TimeZoneQuarterHour.
		/// </value>
		public Int32 TimeZoneQuarterHour
		{
			// The time zone is counted in quarter-hours rather than hours, so that zones offset by
			// 30 or 45 minutes fit in an integer. For example, 20 means 20 × 15 = 300 minutes,
			// which is 5 hours, and 22 means 5 hours 30 minutes.
			get
			{
				return this.timeZoneQuarterHour;
			}

			// There is no range check, so a negative count for zones west of the reference, or an
			// out-of-range value, is kept exactly as given.
			set
			{
				this.timeZoneQuarterHour = value;
			}
		}
		/// <summary>
		/// Gets or Sets Units
		/// </summary>
		/// <value> 
		/// The Units.
		/// </value>
		public Byte Units
		{
			get
			{
				return this.units;
			}

			// Units is a byte code, so it holds 0 to 255. What each code means is not defined in
			// this class.
			set
			{
				this.units = value;
			}
		}
		/// <summary>
		/// Gets or Sets LoggerPCB
		/// </summary>
		/// <value> 
		/// The LoggerPCB.
		/// </value>
		public Int32 LoggerPCB
		{
			get
			{
				return this.loggerPCB;
			}

			set
			{
				this.loggerPCB = value;
			}
		}
		/// <summary>
		/// Gets or Sets LoggerFG
		/// </summary>
		/// <value> 
		/// The LoggerFG.
		/// </value>
		public Int32 LoggerFG
		{
			get
			{
				return this.loggerFG;
			}

			set
			{
				this.loggerFG = value;
			}
		}
		/// <summary>
		/// Gets or Sets IPackType
		/// </summary>
		/// <value> 
		/// The IPackType.
		/// </value>
		public Int32 IPackType
		{
			get
			{
				return this.iPackType;
			}

			set
			{
				this.iPackType = value;
			}
		}
		/// <summary>
		/// Gets or Sets IPackFW
		/// </summary>
		/// <value> 
		/// The IPackFW.
		/// </value>
		public Int32 IPackFW
		{
			get
			{
				return this.iPackFW;
			}

			set
			{
				this.iPackFW = value;
			}
		}
		/// <summary>
		/// Gets or Sets IPackSerial
		/// </summary>
		/// <value> 
		/// The IPackSerial.
		/// </value>
		public Int32 IPackSerial
		{
			get
			{
				return this.iPackSerial;
			}

			set
			{
				this.iPackSerial = value;
			}
		}
		/// <summary>
		/// Gets or Sets IPackPCB
		/// </summary>
		/// <value> 
		/// The IPackPCB.
		/// </value>
		public Int32 IPackPCB
		{
			get
			{
				return this.iPackPCB;
			}

			set
			{
				this.iPackPCB = value;
			}
		}
		/// <summary>
		/// Gets or Sets IPackFG
		/// </summary>
		/// <value> 
		/// The IPackFG.
		/// </value>
		public Int32 IPackFG
		{
			get
			{
				return this.iPackFG;
			}

			set
			{
				this.iPackFG = value;
			}
		}
		/// <summary>
		/// Gets or Sets CounterFW
		/// </summary>
		/// <value> 
		/// The CounterFW.
		/// </value>
		public Int32 CounterFW
		{
			// The firmware fields, CounterFW and the IPack and Logger version fields, are plain
			// integers that start at zero. A zero here can mean either that nothing was set or
			// that the logger reported zero.
			get
			{
				return this.counterFW;
			}

			set
			{
				this.counterFW = value;
			}
		}
		/// <summary>
		/// Gets or Sets Package
		/// </summary>
		/// <value> 
		/// The Package.
		/// </value>
		public Package Package
		{
			// Null until a package is assigned, because the constructor leaves every field at its
			// default.
			get
			{
				return this.package;
			}

			// Stores the reference as given, null included. A later change made to the package
			// object through another reference is seen here too.
			set
			{
				this.package = value;
			}
		}

        /// <summary>
        /// Returns an empty string, so a daily settings record adds no header columns to a tabular
        /// export, whatever the sensor history or export mode. The sh and exportMode arguments are
        /// never read here, so passing null for sh does not throw.
        /// </summary>
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            return String.Empty;
        }
        /// <summary>
        /// Returns an empty string for every export mode, so a daily record never fills blank
        /// placeholder columns in a row.
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            return String.Empty;
        }

        /// <summary>
        /// Returns an empty string for every export mode and filter setting. A daily record
        /// therefore writes no raw tabular text, unlike a measurement data point.
        /// </summary>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            return String.Empty;
        }
	    /// <summary>
        /// Gets the DataPointClass
        /// </summary>
        /// <value>
        /// The DataPointClass.
        /// </value>
        public override DataPointClass Class
        {
            // Always DailyData. This is how code that works on DataPoint tells this settings
            // record apart from measurement points, which report Measurements.
            get { return DataPointClass.DailyData; }
        }
    }
}

namespace Belmeto.Logger.Communication
{
    using System;
    using System.Text;
    using static Belmeto.SymProCommon.Enums;

    /// <summary>
    /// Not derived from BaseDomainType, but it still overrides ToString itself.
    /// </summary>
    [Serializable]
    public class CalculatedDescriptor
    {
        /// <summary>
        /// Every channel number starts at 0 and the strings start null; ToString then prints them
        /// as empty text.
        /// </summary>
        public CalculatedDescriptor()
        {
        }

        /// <summary>
        /// Gets or sets description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets units.
        /// </summary>
        public string Units { get; set; }

        /// <summary>
        /// Gets or sets function.
        /// </summary>
        public CalculatedMathFunction Function { get; set; }

        /// <summary>
        /// Gets or sets data type.
        /// </summary>
        public CalculatedDataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the GHI channel.
        /// </summary>
        public int GHIChannel { get; set; }

        /// <summary>
        /// Gets or sets the DIF channel.
        /// </summary>
        public int DIFChannel { get; set; }

        /// <summary>
        /// Gets or sets the numerator.
        /// </summary>
        public int NumeratorChannel { get; set; }

        /// <summary>
        /// Gets or sets the denominator to be used with the numerator.
        /// </summary>
        public int DenominatorChannel { get; set; }

        /// <summary>
        /// Gets or sets the channel which is to be used as input to the mathematical function.
        /// </summary>
        public int InputChannel { get; set; }

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns>Return the string</returns>
        public override string ToString()
        {
            // Each line is a label followed by its value. A null Description or Units adds only
            // the label, since appending null to a string adds nothing.
            StringBuilder res = new StringBuilder();
            res.AppendLine(Constants.CalculatedDescriptorDescription + Description);
            res.AppendLine(Constants.CalculatedDescriptorUnits + Units);
            res.AppendLine(Constants.CalculatedDescriptorFunction + Function.ToString());
            res.AppendLine(Constants.CalculatedDescriptorDataType + DataType.ToString());
            // All five channel lines use the same format constant, with the label as argument 0
            // and the channel number as argument 1; a change to that constant alters all five
            // lines.
            res.AppendLine(string.Format(Constants.GHIChannel, Constants.CalculatedDescriptorGHIChannel, GHIChannel));
            res.AppendLine(string.Format(Constants.GHIChannel, Constants.CalculatedDescriptorDIFChannel, DIFChannel));
            res.AppendLine(string.Format(Constants.GHIChannel, Constants.CalculatedDescriptorNumeratorChannel, NumeratorChannel));
            res.AppendLine(string.Format(Constants.GHIChannel, Constants.CalculatedDescriptorDenominatorChannel, DenominatorChannel));
            res.AppendLine(string.Format(Constants.GHIChannel, Constants.CalculatedDescriptorInputChannel, InputChannel));

            return res.ToString();
        }
    }
}

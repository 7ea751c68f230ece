using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// IPackDescriptor Extensions Methods
    /// </summary>
    public static class IPackDescriptorExtensions
    {
        /// <summary>
        /// Use to determine if a configured IPack can not be taken apart.
        /// </summary>
        /// <param name="descriptor">Extended IPackDescriptor</param>
        /// <param name="ipackModel">IPack model to compare.</param>
        /// <returns>true if the configured IPack model does not equal the passed in model and is not
        /// null, NoneConfigured or Unknown.</returns>
        public static bool IsKnownIPackButNot(this IPackDescriptor descriptor, IPackModel ipackModel)
        {
            // A null, NoneConfigured or Unknown descriptor gives false whatever model is passed.
            return IsNotNullOrNoneOrUnknownModel(descriptor) && !descriptor.Model.Equals(ipackModel);
        }

        /// <summary>
        /// Just makes the code simplier to understand.
        /// </summary>
        /// <param name="descriptor">Extended IPackDescriptor</param>
        /// <returns>true if the IPack is not null, NoneConfigured or Unknown.</returns>
        public static bool IsNotNullOrNoneOrUnknownModel(this IPackDescriptor descriptor)
        {
            // The null check comes first so Model is never read from a null descriptor.
            return descriptor != null && !descriptor.Model.Equals(IPackModel.None) && !descriptor.Model.Equals(IPackModel.Unknown);
        }
    }
}

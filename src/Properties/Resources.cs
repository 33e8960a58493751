/*
 * Gives the assembly's code one shared ResourceManager for looking up report strings.
 */
using System.Reflection;
using System.Resources;

namespace EC3JointDesign.Properties
{
    /// <summary>
    /// The report strings (Resources.resx)
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Built once with the class and reads the named resources from this assembly.
        /// </summary>
        internal static ResourceManager ResourceManager { get; } = new ResourceManager("EC3JointDesign.Properties.Resources", Assembly.GetExecutingAssembly());
    }
}

using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Mibemex.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// The screens' loading image runs a form on a thread of its own; under Mono a second UI thread beside the
        /// tests' own makes runs hang at random. A held blocking image keeps the screens from starting one.
        /// </summary>
        [ModuleInitializer]
        internal static void HoldTheLoadingImage()
        {
            clsLoadingImage.BlockingImage = new clsLoadingImage();
        }
    }
}

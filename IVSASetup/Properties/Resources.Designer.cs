using System.Drawing;
using System.Resources;

namespace IVSASetup.Properties
{

    /// <summary>
    /// Strongly typed access to Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("IVSASetup.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap Background
        {
            get { return (Bitmap)ResourceManager.GetObject("Background"); }
        }

        internal static Icon IVSA3_Icon
        {
            get { return (Icon)ResourceManager.GetObject("IVSA3_Icon"); }
        }
    }
}

/*
 * Design-time designer for the color progress bar that hides ten inherited properties, such as
 * AllowDrop, BackgroundImage and Text, from the property grid by removing their keys once base
 * filtering has run.
 */
using System.Collections;
using System.Windows.Forms.Design;

namespace Launcher
{
    internal class ColorProgressBarDesigner : ControlDesigner
    {
        public ColorProgressBarDesigner()
        {
        }

        protected override void PostFilterProperties(IDictionary Properties)
        {
            Properties.Remove("AllowDrop");
            Properties.Remove("BackgroundImage");
            Properties.Remove("ContextMenu");
            Properties.Remove("FlatStyle");
            Properties.Remove("Image");
            Properties.Remove("ImageAlign");
            Properties.Remove("ImageIndex");
            Properties.Remove("ImageList");
            Properties.Remove("Text");
            Properties.Remove("TextAlign");
        }
    }
}

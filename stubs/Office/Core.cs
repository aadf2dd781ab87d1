// Stand-in for Microsoft.Office.Core (the Office shared library): only the ribbon control size the
// add-in's ribbon designer sets.
namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeRegular = 0, RibbonControlSizeLarge = 1 }
}

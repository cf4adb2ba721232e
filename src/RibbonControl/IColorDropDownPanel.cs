/*
 * A drop-down panel for picking a color that manages a set of palettes plus a preferred-colors
 * palette; the preferred flag of AddPalette defaults to false.
 */
using System.Windows.Forms;
using GarreTix.Common.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    public interface IColorDropDownPanel : IDropDownPanel
    {
        System.Drawing.Color SelectedColor { get; set; }
        Palette PreferredColorsPalette { get; set; }

        void AddDefaultPalette();
        void AddPalette(Palette palette, bool preferred = false);

        void SetPalette(Palette palette);

        void ClearPalettes();

        void UpdatePalettes();
    }
}

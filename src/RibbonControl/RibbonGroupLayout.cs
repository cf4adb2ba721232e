namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Określa sposób wyświetlania etykiety grupy.
    /// </summary>
    public enum RibbonGroupLayout
    {
        /// <summary>
        /// Nie jest określony. Przyjmowany jest domyślny sposób wyświetlania (poziomo).
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Rysuje etykietę grupy poziomo, na dole
        /// </summary>
        TopBottom = 1,
        /// <summary>
        /// Rysuje etykietę grupy pionowo, po prawej stronie
        /// </summary>
        LeftRight = 2,
    }
}

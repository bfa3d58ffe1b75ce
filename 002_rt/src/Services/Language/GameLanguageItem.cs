namespace ELBELIA.RT.Services.Language
{
    /// <summary>
    /// Defines the <see cref="GameLanguageItem" />
    /// </summary>
    public class GameLanguageItem
    {
        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the SVK
        /// </summary>
        public string SVK { get; set; }

        /// <summary>
        /// Gets or sets the CZE
        /// </summary>
        public string CZE { get; set; }

        /// <summary>
        /// Gets or sets the USA
        /// </summary>
        public string USA { get; set; }
    }
}

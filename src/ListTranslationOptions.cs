namespace WeldaTo
{
    /// <summary>
    /// Settings of one provider: which organization and engine of the MT service it asks, and for
    /// which language codes.
    /// </summary>
    public class ListTranslationOptions
    {
        /// <summary>
        /// Gets or sets the organization, the part of the service's path it is asked under.
        /// </summary>
        public string Organization { get; set; }

        /// <summary>
        /// Gets or sets the engine: rockmt, mstranslator, deeplmt or kantanmt.
        /// </summary>
        public string Engine { get; set; }

        /// <summary>
        /// Gets or sets the source language code sent to the service.
        /// </summary>
        public string Sourcelangcode { get; set; }

        /// <summary>
        /// Gets or sets the target language code sent to the service.
        /// </summary>
        public string Targetlangcode { get; set; }
    }
}

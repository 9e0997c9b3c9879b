namespace WeldaTo
{
    /// <summary>
    /// Request body for the service. JavaScriptSerializer writes the property names exactly as they
    /// stand, so renaming any of them changes the JSON keys the service receives.
    /// </summary>
    public class MT_Data
    {
        /// <summary>
        /// Gets or sets the segments to translate.
        /// </summary>
        /// <value>
        /// The segments property.
        /// </value>
        public string[] Segments { get; set; }

        /// <summary>
        /// Gets or sets the source property.
        /// </summary>
        /// <value>
        /// The source property.
        /// </value>
        public string source { get; set; }

        /// <summary>
        /// Gets or sets the target property.
        /// </summary>
        /// <value>
        /// The target property.
        /// </value>
        public string target { get; set; }

        /// <summary>
        /// Gets or sets the organization property.
        /// </summary>
        /// <value>
        /// The organization property.
        /// </value>
        public string organization { get; set; }

        /// <summary>
        /// Gets or sets the engine property.
        /// </summary>
        /// <value>
        /// The MT engine property.
        /// </value>
        public string engine { get; set; }
    }

    /// <summary>
    /// Class <c>MT_Return</c> for reading the JSON returned by the MT service.
    /// </summary>
    public class MT_Return
    {
        /// <summary>
        /// Gets or sets the data property.
        /// </summary>
        /// <value>
        /// The data property.
        /// </value>
        public string[] data { get; set; }
    }
}

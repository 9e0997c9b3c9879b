using System;
using System.IO;

namespace WeldaTo
{
    /// <summary>
    /// Starts the MT service stand-in on a free loopback port and points MT_SERVICE_URL at it.
    /// </summary>
    public class ServiceFixture
    {
        public ServiceFixture()
        {
            Log = new StringWriter();
            Environment.SetEnvironmentVariable("MT_SERVICE_URL", MtService.Start(0, Log).Url);
        }

        /// <summary>
        /// Gets the lines the service wrote, one per request.
        /// </summary>
        public StringWriter Log { get; private set; }
    }
}

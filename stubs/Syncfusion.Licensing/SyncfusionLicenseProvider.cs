// Stands in for Syncfusion.Licensing (package Syncfusion.Licensing): holds no licence key and accepts none.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>No key is known here, so none is accepted; the refusal is written to the error log.</summary>
        public static void RegisterLicense(string licenseKey)
        {
            Console.Error.WriteLine("[Syncfusion.Licensing] licence key not accepted: this stand-in holds no key");
        }
    }
}

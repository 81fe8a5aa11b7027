// Stands in for Microsoft.AppCenter.Crashes (package Microsoft.AppCenter.Crashes): errors are logged to stderr, never sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            try
            {
                var props = properties == null ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
                Console.Error.WriteLine($"[Crashes.TrackError]{props} {exception?.GetType().Name}: {exception?.Message}");
            }
            catch
            {
                // tracking never throws
            }
        }
    }
}

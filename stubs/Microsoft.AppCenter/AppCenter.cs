// Stands in for Microsoft.AppCenter (package Microsoft.AppCenter): Start only notes the services; nothing is sent.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine($"[AppCenter.Start] {string.Join(", ", services.Select(s => s.Name))} (nothing is sent)");
        }
    }
}

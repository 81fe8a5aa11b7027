// Stands in for Microsoft.AppCenter.Analytics (package Microsoft.AppCenter.Analytics): the service type the app hands to AppCenter.Start.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

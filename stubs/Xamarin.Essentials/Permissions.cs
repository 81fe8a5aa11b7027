// Stands in for Xamarin.Essentials.Permissions: this device grants every permission.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
            /// <summary>
            /// No prompt is shown. Essentials asks the person and, on Android, throws for a
            /// permission not declared in the manifest.
            /// </summary>
            public virtual Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
        }

        public class Camera : BasePermission { }
        public class StorageRead : BasePermission { }
        public class StorageWrite : BasePermission { }
    }
}

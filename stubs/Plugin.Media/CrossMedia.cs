// Stands in for Xam.Plugin.Media (package Xam.Plugin.Media): picking a photo returns the next file handed to the device; there is no camera.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();

        class MediaImplementation : IMedia
        {
            public bool IsPickPhotoSupported => true;
            public bool IsCameraAvailable => false;
            public bool IsTakePhotoSupported => false;

            /// <summary>
            /// The options are ignored, so none of the real plugin's resizing or compression is
            /// applied.
            /// </summary>
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default)
            {
                var file = DeviceStandIn.TakePickedFile("photo picker");
                return Task.FromResult(file == null ? null : new MediaFile(file));
            }

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default) =>
                throw new NotSupportedException("This device has no camera.");
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
    }

    /// <summary>
    /// The real MediaFile also offers GetStream and AlbumPath; this one carries only the path.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(string path) => Path = path;
        public string Path { get; }
    }

    public class PickMediaOptions
    {
    }

    public class StoreCameraMediaOptions
    {
    }
}

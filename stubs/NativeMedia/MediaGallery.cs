// Stands in for Xamarin.MediaGallery (package Xamarin.MediaGallery, assembly NativeMedia): picks come from the files handed to the device, saves go to its Gallery folder; no camera.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NativeMedia
{
    public enum MediaFileType
    {
        Image,
        Video
    }

    public interface IMediaFile
    {
        string NameWithoutExtension { get; }
        /// <summary>Without the dot.</summary>
        string Extension { get; }
        Task<Stream> OpenReadAsync();
    }

    public class MediaPickResult
    {
        internal MediaPickResult(IEnumerable<IMediaFile> files) => Files = files;
        public IEnumerable<IMediaFile> Files { get; }
    }

    public sealed class SaveMediaPermission : Permissions.BasePermission
    {
    }

    public static class MediaGallery
    {
        /// <summary>
        /// The types argument is ignored here, whereas the real picker shows only the given media
        /// types; files come in the order they were handed over, up to selectionLimit.
        /// </summary>
        public static Task<MediaPickResult> PickAsync(int selectionLimit, params MediaFileType[] types)
        {
            var files = new List<IMediaFile>();
            for (string file; files.Count < selectionLimit && (file = DeviceStandIn.TakePickedFile("gallery picker")) != null;)
                files.Add(new MediaFile(file));
            return Task.FromResult(new MediaPickResult(files));
        }

        public static bool CheckCapturePhotoSupport() => false;

        public static Task<IMediaFile> CapturePhotoAsync() => throw new FeatureNotSupportedException("This device has no camera.");

        public static async Task SaveAsync(MediaFileType type, byte[] data, string fileName)
        {
            var path = Path.Combine(DeviceStandIn.Dir("Gallery"), fileName);
            await File.WriteAllBytesAsync(path, data);
            DeviceStandIn.Open("gallery", path);
        }

        class MediaFile : IMediaFile
        {
            readonly string path;

            public MediaFile(string path) => this.path = path;

            public string NameWithoutExtension => Path.GetFileNameWithoutExtension(path);
            public string Extension => Path.GetExtension(path).TrimStart('.');
            public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(path));
        }
    }
}

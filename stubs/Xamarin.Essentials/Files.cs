// Stands in for Xamarin.Essentials FileSystem, FilePicker, MediaPicker and their file types: folders under the device folder, picks from the files handed to the device.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string CacheDirectory => DeviceStandIn.Dir("Cache");
    }

    public abstract class FileBase
    {
        protected FileBase(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath) { }
    }

    public class ShareFile : FileBase
    {
        public ShareFile(string fullPath) : base(fullPath) { }
    }

    public class ReadOnlyFile : FileBase
    {
        /// <summary>
        /// The contentType argument is dropped. In Xamarin.Essentials, ReadOnlyFile keeps it as
        /// ContentType, a property this FileBase lacks.
        /// </summary>
        public ReadOnlyFile(string fullPath, string contentType) : base(fullPath) { }
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync() => Pick("file picker");

        internal static Task<FileResult> Pick(string by)
        {
            var file = DeviceStandIn.TakePickedFile(by);
            return Task.FromResult(file == null ? null : new FileResult(file));
        }
    }

    public static class MediaPicker
    {
        public static Task<FileResult> PickPhotoAsync() => FilePicker.Pick("photo picker");
        public static Task<FileResult> PickVideoAsync() => FilePicker.Pick("video picker");
    }
}

// Stands in for Xamarin.FFImageLoading (package Xamarin.FFImageLoading): the stream helper and the types the Forms image stand-ins name.
using System.IO;

namespace FFImageLoading
{
    public static class StreamExtensions
    {
        public static byte[] ToByteArray(this Stream stream)
        {
            if (stream is MemoryStream memory)
                return memory.ToArray();
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }

    public enum LoadingPriority
    {
        Lowest = -10,
        Low = -5,
        Normal = 0,
        High = 5,
        Highest = 10
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

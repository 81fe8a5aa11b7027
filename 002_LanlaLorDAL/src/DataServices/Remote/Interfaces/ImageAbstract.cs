/*
 * Base class that gives each subclass a full photo path and a preview path.
 */
namespace LanlaLor.DAL.DataServices.Remote.Interfaces
{
    public abstract class ImageAbstract
    {
        public string PhotoPath { get; set; }

        public string PreviewPhotoPath { get; set; }
    }
}

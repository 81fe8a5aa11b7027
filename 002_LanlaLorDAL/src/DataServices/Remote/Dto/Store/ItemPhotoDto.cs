/*
 * Holds a preview path and a full photo path for one item photo.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class ItemPhotoDto
    {
        public string PreviewPath { get; set; }
        public string FullPhotoPath { get; set; }
    }
}

/*
 * Extended coach profile with text fields, an edit permission, a rating place, points and a list
 * of strings for education materials read.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class CoachDetailDto
    {
        public int CoachId { get; set; }

        public string CoachName { get; set; }

        public string CoachPhotoPath { get; set; }

        public bool CanEdit { get; set; }

        public string Description { get; set; }

        public string Education { get; set; }

        public int PlaceIsSchoolRating { get; set; }

        public int Points { get; set; }

        public IEnumerable<string> ReadedEducationMaterials { get; set; }
    }
}

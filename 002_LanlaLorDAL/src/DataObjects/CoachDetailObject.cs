/*
 * Coach profile details: id, name, photo path, edit permission, description and education texts, a
 * school rating place, points, and ReadedEducationMaterials names.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class CoachDetailObject
    {
        public int CoachId { get; set;}
        public string CoachName { get; set; }
        public string CoachPhotoPath { get; set; }
        
        public bool CanEdit { get; set; }
        public string Description { get; set; }
        public string Education { get; set; }

        public int PlaceIsSchoolRating { get; set; }

        public int Points { get; set; }

        /// <summary>
        /// Has no initializer and stays null until set.
        /// </summary>
        public List<string> ReadedEducationMaterials { get; set; }
    }
}

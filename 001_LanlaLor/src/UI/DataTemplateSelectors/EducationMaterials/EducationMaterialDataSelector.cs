/*
 * Lets a list choose a row template per item. The choice rests only on the Type of an
 * EducationMaterialObject.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.Enums;
using Xamarin.Forms;

namespace LanlaLor.UI.DataTemplateSelectors.EducationMaterials
{
    /// <summary>
    /// Sliders get SliderTemplate, every other material OthersTemplate.
    /// </summary>
    public class EducationMaterialDataSelector : DataTemplateSelector
    {
        public DataTemplate OthersTemplate { get; set; }
        public DataTemplate SliderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A null item or any other object type falls to OthersTemplate.
            return item is EducationMaterialObject material && material.Type == EducationMaterialType.Slider ? SliderTemplate : OthersTemplate;
        }
    }
}

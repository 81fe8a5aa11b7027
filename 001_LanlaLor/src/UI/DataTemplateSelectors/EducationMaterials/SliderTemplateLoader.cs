using LanlaLor.UI.Pages;
using Xamarin.Forms;

namespace LanlaLor.UI.DataTemplateSelectors.EducationMaterials
{
    /// <summary>
    /// Loads the "SliderTemplate" of EducationMaterialsPage. A slider row is a material row too
    /// (its icon comes from the material type), so it is built by the same row template.
    /// </summary>
    public class SliderTemplateLoader
    {
        public object[] parentValues;
        public EducationMaterialsPage root;

        public object LoadDataTemplate() => ((DataTemplate)root.LoadDataTemplate()).CreateContent();
    }
}

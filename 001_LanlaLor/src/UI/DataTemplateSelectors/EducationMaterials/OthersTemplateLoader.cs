using LanlaLor.UI.Pages;
using Xamarin.Forms;

namespace LanlaLor.UI.DataTemplateSelectors.EducationMaterials
{
    /// <summary>
    /// Loads the "OthersTemplate" of EducationMaterialsPage: a material row built by the page's
    /// own row template.
    /// </summary>
    public class OthersTemplateLoader
    {
        public object[] parentValues;
        public EducationMaterialsPage root;

        public object LoadDataTemplate() => ((DataTemplate)root.LoadDataTemplate()).CreateContent();
    }
}

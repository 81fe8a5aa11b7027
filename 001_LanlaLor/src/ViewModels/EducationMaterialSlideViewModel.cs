/*
 * Loads the slides for a material passed under "EducationMaterial", fetching them by the
 * material's Id. When the result allows a test, a null is appended to Slides as an extra final
 * item. TestCommand opens the test page and passes the loaded slide object, not the original
 * material, under the same "EducationMaterial" key.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.ViewModels
{
    class EducationMaterialSlideViewModel : BaseViewModel
    {
        #region Commands

        public ICommand TestCommand => MakeRelayCommand(TestAction);

        #endregion

        #region Properties

        public EducationMaterialSlideObject EducationMaterialSlide { get => Get<EducationMaterialSlideObject>(); set => Set(value); }
        #endregion
        #region Actions
        async Task TestAction(object obj)
        {
            // The slide object travels under the key that carried an EducationMaterialObject into
            // this page, so the receiving page reads it as a slide object.
            await NavigateToAsync(PageNameEnum.Test, NavigationModeEnum.Normal, new System.Collections.Generic.Dictionary<string, object>() { { "EducationMaterial", EducationMaterialSlide } });
        }
        #endregion
        #region Methods

        public async override Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                if (NavigationParams.TryGetValue("EducationMaterial", out EducationMaterialObject data))
                {
                    var result = await AccountDataService.EducationMaterialGetSlider(data.Id, CancellationToken);
                    if (result.Status == RequestStatus.Ok && result.Data != null)
                    {
                        if (result.Data.CanPassTest)
                        {
                            // Four slides become five items, the null being the last, and only
                            // when CanPassTest is true.
                            result.Data.Slides.Add(null);
                        }
                        EducationMaterialSlide = result.Data;
                        State = "Normal";
                        return true;
                    }
                }
                // Returns false when the parameter is missing or the request does not return Ok
                // with data.
                return false;
            });
        }

        #endregion
    }
}

/*
 * Lists education materials and filters them by school type through a picker. LoadDataAsync
 * fetches the materials and fills in the display fields for each type. It then builds one picker
 * entry per school type and selects the first entry. That selection runs the SelectedSchool
 * setter, which fetches the materials again and narrows EducationMaterials to the chosen type, so
 * the full list is shown only until that second fetch completes. Selecting a material routes it by
 * type to a slide, web or article page, or to an external viewer. The read commands report reading
 * to the server.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.DAL.Enums;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LanlaLor.ViewModels
{
    class EducationMaterialsViewModel : BaseViewModel
    {
        #region Commands

        public ICommand SelectMaterialCommand => MakeRelayCommand(SelectMaterialAction);
        public ICommand ReadMessageCommand => MakeRelayCommand(ReadMessageAction);
        public ICommand MarkAsReadCommand => MakeRelayCommand(MarkAsReadAction);

        #endregion

        #region Properties

        public List<EducationMaterialObject> EducationMaterials { get => Get<List<EducationMaterialObject>>(); set => Set(value); }

        public bool EducationMaterialsVisible { get => Get<bool>(); set => Set(value); }
        public List<EducationMaterialSchools> SchoolPickerList { get => Get<List<EducationMaterialSchools>>(); set => Set(value); }
        /// <summary>
        /// Setting a non-null school starts a new fetch and filter without awaiting it. Setting
        /// null only stores the value and leaves the current list shown.
        /// </summary>
        public EducationMaterialSchools SelectedSchool { get => Get<EducationMaterialSchools>(); set { Set(value); if (value != null) { UpdateEducationMaterials(value.Id); } } }

        #endregion

        #region Actions

        /// <summary>
        /// Types other than Slide, File, YouTube and Article do nothing.
        /// </summary>
        async Task SelectMaterialAction(object obj)
        {
            if (obj is EducationMaterialObject educationMaterial)
            {

                if (educationMaterial.Type == EducationMaterialType.Slide)
                {
                    await NavigateToAsync(PageNameEnum.EducationMaterialSlide, NavigationModeEnum.Normal, new Dictionary<string, object>() { { "EducationMaterial", educationMaterial } });
                }
                else if (educationMaterial.Type == EducationMaterialType.File)
                {
                    // File materials fetch a link first; without an Ok status nothing opens.
                    var response = await AccountDataService.GetMaterialUrl(educationMaterial.Id, 60, CancellationToken);
                    if (response.Status == RequestStatus.Ok)
                    {
                        // The returned link is placed inside a service path, and that path is
                        // opened in the system browser through an embedded document viewer rather
                        // than inside the app.
                        var path = $"https://school-portal.example/api/ru/ClientApplication/v1/Education?link={response.Data.Link}";
                        await Browser.OpenAsync(new Uri($"http://drive.google.com/viewerng/viewer?embedded=true&url={path}"));
                    }
                }
                else if (educationMaterial.Type == EducationMaterialType.YouTube)
                {
                    // A YouTube material's Path is sent as the HTML for the web viewer page, which
                    // wraps it in an HtmlWebViewSource.
                    await NavigateToAsync(PageNameEnum.EducationMaterialWebViewer, NavigationModeEnum.Normal, new Dictionary<string, object>() { { "HtmlContent", educationMaterial.Path }, { "title", educationMaterial.Title } });
                }
                else if (educationMaterial.Type == EducationMaterialType.Article)
                {
                    await NavigateToAsync(PageNameEnum.EducationMaterialHtmlWebViewer, NavigationModeEnum.Normal, new Dictionary<string, object>() { { "HtmlContent", educationMaterial.HtmlContent }, { "title", educationMaterial.Title } });
                }
            }
        }
        /// <summary>
        /// Runs only for materials that have a PublishingId. After a successful read it reopens the
        /// materials list in Detail mode. The indicator is hidden afterwards, whether or not the
        /// read succeeded.
        /// </summary>
        async Task ReadMessageAction(object obj)
        {
            if (obj is EducationMaterialObject educationMaterial)
            {
                if (educationMaterial.PublishingId.HasValue)
                {
                    ShowLoading();
                    var result = await AccountDataService.ReadEducationMaterial(educationMaterial.PublishingId.Value, CancellationToken);
                    if (result.Status == RequestStatus.Ok)
                    {
                        await NavigateToAsync(PageNameEnum.EducationMaterials, NavigationModeEnum.Detail);
                    }
                    HideLoading();
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Fills display fields from Path and Preview according to type; other types are left
        /// untouched. For a File, Path is reused as the extension and Preview becomes the icon when
        /// it is non-empty. For YouTube, Path is treated as the video code and turned into a
        /// thumbnail address, which serves as both image and icon; an empty code leaves both null.
        /// </summary>
        void MaterialsTypeInit(IEnumerable<EducationMaterialObject> educationMaterials)
        {
            foreach (var educationMaterial in educationMaterials)
            {
                if (educationMaterial.Type == EducationMaterialType.File)
                {
                    educationMaterial.Extension = educationMaterial.Path;
                    educationMaterial.IconUrl = !string.IsNullOrEmpty(educationMaterial.Preview) ? educationMaterial.Preview : null;
                    educationMaterial.ImageUrl = null;
                }
                else if (educationMaterial.Type == EducationMaterialType.YouTube)
                {
                    educationMaterial.YoutubeCode = educationMaterial.Path;
                    educationMaterial.ImageUrl = !string.IsNullOrEmpty(educationMaterial.YoutubeCode) ? $@"http://img.youtube.com/vi/{educationMaterial.YoutubeCode}/0.jpg" : null;
                    educationMaterial.IconUrl = educationMaterial.ImageUrl;
                }
            }
        }
        /// <summary>
        /// Async void, so callers such as the SelectedSchool setter do not wait for it, and the
        /// list changes whenever the fetch returns. It makes the same request as LoadDataAsync and
        /// keeps only materials of the given school type: with types 1, 1 and 2, choosing 2 leaves
        /// one material.
        /// </summary>
        async void UpdateEducationMaterials(int id)
        {
            ShowLoading();
            var educationMaterialsResult = await AccountDataService.GetEducationMaterials(50, CancellationToken);
            // Called before the status check, and only when the response carries Data.
            if (educationMaterialsResult.Data != null) MaterialsTypeInit(educationMaterialsResult.Data);
            HideLoading();
            // A failed or empty response leaves the previously shown list in place.
            if (educationMaterialsResult.Status == RequestStatus.Ok && educationMaterialsResult.Data != null)
            {
                EducationMaterials =
                new List<EducationMaterialObject>(
                    from educationMaterialsObject in educationMaterialsResult.Data
                    where educationMaterialsObject.SchoolTypeId == id
                    select educationMaterialsObject);
            }
        }
        public async override Task LoadDataAsync()
        {
        await LoadDataLayer(async () =>
        {
            var educationMaterialsResult = await AccountDataService.GetEducationMaterials(50, CancellationToken);
            if (educationMaterialsResult.Status == RequestStatus.Ok && educationMaterialsResult.Data != null)
            {

                MaterialsTypeInit(educationMaterialsResult.Data);
                // An empty result still counts as loaded, only with the "NoData" state, and leaves
                // the picker and list unset.
                if (!educationMaterialsResult.Data.Any())
                {
                    State = "NoData";
                    return true;
                }
                EducationMaterials = educationMaterialsResult.Data.ToList();
                SchoolPickerList = new List<EducationMaterialSchools>();
                
                #region Материалы разных школ
                /*
                * EducationMaterials object представляет собой массив материалов учебного плана, которые содержат id школы. Берется первое значение из учебного плана каждой школы, и выводится имя школы в SchoolPickerList
                */


                /*
                 * EducationMaterials представляет собой массив материалов учебного плана, которые содержат id school type.
                 * 
                 * Данная конструкция проходит по массиву EducationMaterials  и группирует их по школам. 
                 * 
                 */
                EducationMaterials.GroupBy(x => x.SchoolTypeId).ForEach(x => {


                    /*
                     * В SchoolPickerList добавляется Id школы, и название из первого попавшегося материала по поиску из Id школы
                     */



                    SchoolPickerList.Add(new EducationMaterialSchools(x.Key, x.FirstOrDefault()?.SchoolTypeName));

                });
                #endregion


                // GroupBy keeps the order in which each SchoolTypeId first appears, and its groups
                // are never empty, so each entry takes the first material's school name. For types
                // 3, 1, 3 the picker holds 3 then 1. Setting SelectedSchool to type 3 here starts
                // the filtered reload.
                SelectedSchool = SchoolPickerList.FirstOrDefault();
                State = "Normal";
                return true;
            }
            return false;
        });





    }
        /// <summary>
        /// The parameter is converted to an int material id, and the server response is not
        /// checked.
        /// </summary>
        async Task MarkAsReadAction(object obj)
        {
            var materialId = Convert.ToInt32(obj);
            await AccountDataService.PostReadPublishingMaterial(materialId, CancellationToken);
        }

        #endregion
    }
}

/*
 * Drives the online store page: choosing a school, filtering by category and search text, paging
 * through items, and showing the cart count. LoadDataAsync loads the schools. A single school is
 * selected automatically, while several show a picker. Setting SelectedSchool loads that
 * franchisee's top-level categories and its first item page. UpdateStore fetches pages of 10 items
 * using the current category ids, search name and Page. Page 1 replaces the list and later pages
 * append to it. Category choices come either from SearchAction or from an EventBus message on
 * Consts.StoreCategories, and both reset Page to 1 before reloading.
 */
using System;
using System.Threading.Tasks;
using DynamicData;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Store;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;
using Xamarin.Forms;
using LanlaLor.Services;
using DynamicData.Binding;
using System.Collections.Generic;
using Xamarin.Forms.PlatformConfiguration;

namespace LanlaLor.ViewModels.Store
{
    public class StoreViewModel : BaseViewModel
    {
        private List<StoreCategoryObject> _selectedCategories = new List<StoreCategoryObject>();

        public StoreViewModel() : base()
        {
            // The handler stores the received categories and their ids (null when the list is
            // null), resets Page and reloads. UpdateStore's task is not awaited, so the handler
            // returns before items arrive.
            EventBus.Subscribe<List<StoreCategoryObject>>(this, Consts.StoreCategories,
                x => {
                    _selectedCategories = x;
                    LastSelectedCategoriesIds = x?.Select(c => c.Id).ToArray();
                    Page = 1;
                    UpdateStore();
                }, EventBus.EventType.Default);
        }

        public ICommand SelectCategoryCommand => MakeRelayCommand(SelectCategoryAction);
        public ICommand ItemAppearingCommand => MakeRelayCommand(ItemAppearingAction);
        public ICommand SearchCommand => MakeRelayCommand(SearchAction);

        public ICommand ItemDetailCommand => MakeRelayCommand(ItemDetailAction);

        public ICommand StoreCartCommand => MakeRelayCommand(StoreCartAction);

        public ICommand OnAppearingCommand => MakeRelayCommand(OnAppearingAction);

        public int CartCount { get => Get(0); set => Set(value); }

        public StoreSchoolObject SelectedSchool 
        {
            get => Get<StoreSchoolObject>(); 
            // A null value is only stored. A non-null school reloads items, fetches its category
            // tree and hides the picker.
            set
            {
                Set(value);
                if (value != null)
                {
                    UpdateStore();
                    GetCategoryTree(value.FranchiseeId);
                    SchoolPickerVisible = false;
                }
            }
        }

        /// <summary>
        /// Sent with every item request. It starts null and is replaced by SearchAction or the
        /// EventBus handler.
        /// </summary>
        public int[] LastSelectedCategoriesIds { get; set; }

        public ObservableCollection<StoreSchoolObject> Schools { get => Get<ObservableCollection<StoreSchoolObject>>(); set => Set(value); }
        public ObservableCollection<StoreItemObject> StoreItems 
        {
            // Defaults to an empty collection, so appending a later page never meets a null list.
            get => Get<ObservableCollection<StoreItemObject>>(new ObservableCollection<StoreItemObject>());
            set => Set(value); }
        public ObservableCollection<StoreCategoryObject> StoreCategories 
        {
            get => Get<ObservableCollection<StoreCategoryObject>>(); 
            set => Set(value); 
        }

        /// <summary>
        /// Every element must be a StoreCategoryObject, because SearchAction casts each one and
        /// reads its Id.
        /// </summary>
        public ObservableCollection<object> SelectedCategories
        {
            get => Get<ObservableCollection<object>>(new ObservableCollection<object>());
            set => Set(value);
        }
        
            
        public bool IsOpened { get => Get(false); set => Set(value); }

        public bool SchoolPickerVisible { get => Get(false); set => Set(value); }
        public string CategoryButtonImage
        {
            get => Get(Consts.RightIconPath);
            set => Set(value);
        }


        public string ItemName { get => Get<string>(null); set => Set(value); }
        
        public int Page { get; set; } = 1;
        /// <summary>
        /// A single space stands for "no search text" and is sent as is with each request.
        /// </summary>
        public string LastSearchItemName { get; set; } = " ";

        private async void GetCategoryTree(int id)
        {
            var categories = await StoreDataService.GetCategoriesTree(id, CancellationToken);
            if (categories.Status == RequestStatus.Ok)
            {
                // Keeps only root categories, those with no ParentId.
                StoreCategories = new ObservableCollection<StoreCategoryObject>(categories.Data.Where(x => !x.ParentId.HasValue));
            }
        }

        private async Task UpdateStore()
        {
            // Nothing is fetched until a school is chosen. A non-Ok response leaves the current
            // items untouched.
            if (SelectedSchool != null)
            {
                ShowLoading();
                var storeItems = await StoreDataService.GetStoreItems(SelectedSchool.FranchiseeId, LastSelectedCategoriesIds, LastSearchItemName, Page, 10, CancellationToken);
                HideLoading();
                if (storeItems.Status == RequestStatus.Ok)
                {
                    // For example, a new search sets Page to 1, which replaces the list. Scrolling
                    // sets Page to 2, which adds items 11–20 after the first ten.
                    if (Page == 1)
                        StoreItems = new ObservableCollection<StoreItemObject>(storeItems.Data);
                    else
                        StoreItems.AddRange(storeItems.Data);
                }
            }
        }

        private async Task SelectCategoryAction(object obj)
        {
            // Toggles the category panel and swaps the arrow icon to match its state.
            if (IsOpened)
            {
                IsOpened = false;
                CategoryButtonImage = Consts.RightIconPath;
            }
            else
            {
                IsOpened = true;
                CategoryButtonImage = Consts.DownIconPath;
            }
        }

        private async Task SearchAction(object obj)
        {
            LastSelectedCategoriesIds = SelectedCategories.Select(x => x as StoreCategoryObject).Select(x => x.Id).ToArray();
            // Null or whitespace input becomes " ", the same value used before any search.
            LastSearchItemName = string.IsNullOrWhiteSpace(ItemName) ? " " : ItemName;
            Page = 1;
            await UpdateStore();
        }

        private async Task ItemAppearingAction(object obj)
        {
            var args = obj as ItemVisibilityEventArgs;
            // Fires on the second-to-last item of the loaded pages. With Page 1 that is index 8,
            // so page 2 loads; with Page 2 it is index 18. Only that exact index triggers, so each
            // page is requested once.
            if (args != null && args.ItemIndex == (Page * 10 - 2))
            {
                ShowLoading();
                Page++;
                await UpdateStore();
                HideLoading();
            }
        }

        private async Task ItemDetailAction(object obj)
        {
            var args = obj as StoreItemObject;
            if (args != null)
            {
                // SelectedSchool is set whenever items exist, because UpdateStore fetches only
                // after a school is chosen.
                await NavigateToAsync(PageNameEnum.StoreItemDetail,
                    NavigationModeEnum.Normal,
                    new System.Collections.Generic.Dictionary<string, object>
                    {   { "StoreItem", args },
                        { "FranchiseeId", SelectedSchool.FranchiseeId}
                    });
            }
        }
        private async Task StoreCartAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.StoreCart,
                    NavigationModeEnum.Normal);
        }


        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () => {
                var schools = await StoreDataService.GetStoreSchools(CancellationToken);
                if(schools.Status == RequestStatus.Ok && schools.Data != null)
                {
                    Schools = new ObservableCollection<StoreSchoolObject>(schools.Data);

                    // No schools gives NoData. Several schools show the picker and load no items
                    // yet. One school is selected, which starts loading through the setter.
                    if (!Schools.Any())
                    {
                        State = "NoData";
                        return true;
                    }
                    else if (Schools.Count > 1)
                    {
                        SchoolPickerVisible = true;
                    }
                    else
                    {
                        SelectedSchool = Schools.FirstOrDefault();
                    }
                    State = "Normal";
                    return true;
                }
                else if (schools.Status == RequestStatus.NotFound)
                {
                    // A NotFound status shows a message that the store is not yet available for
                    // the user's school. It still counts as a successful load, with State set to
                    // NoData.
                    await ShowAlert(null,
                        "Интернет-магазин пока не подключен в вашей школе. Вы можете обратиться к менеджеру школы, чтобы уточнить, когда он будет добавлен");
                    State = "NoData";
                    return true;
                }
               // Any other failure returns false and leaves the outcome to LoadDataLayer.
               return false;

            });
           
        }

        private async Task OnAppearingAction()
        {
            // CartCount changes only on an Ok response with non-null data; otherwise it keeps its
            // previous value.
            var count = await StoreDataService.GetNumberOfOrdersInCart(11, CancellationToken);
            if (count.Status == RequestStatus.Ok && count.Data != null)
                CartCount = Convert.ToInt32(count.Data);
        }
    }
}

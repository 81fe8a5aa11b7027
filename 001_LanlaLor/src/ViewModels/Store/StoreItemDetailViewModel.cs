/*
 * Drives the store item detail page. It fetches the full item for the item and franchisee passed
 * in navigation, and decides whether each characteristic shows as a picker, as a free-text entry
 * or not at all. It keeps two running totals, discounted and undiscounted, equal to the unit price
 * times Quantity. The plus and minus commands move the totals by one unit price. A picker change
 * re-evaluates the characteristics that depend on it, asks the server for a new unit price for the
 * selected values and recomputes the totals from scratch. Adding to the cart sends only the
 * visible characteristics, with each picker selection copied into ValueId.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Store;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Store;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.ViewModels.Store;

class StoreItemDetailViewModel : BaseViewModel
{
    public StoreItemDetailObject StoreItem
    {
        get => Get<StoreItemDetailObject>();
        set => Set(value);
    }
    public int Quantity
    {
        // Starts at 1, which is also the floor that QuantityMinusCommand keeps.
        get => Get(1);
        set => Set(value);
    }
    public int FranchiseeId
    {
        // Defaults to 1 until LoadDataAsync stores the franchisee id from navigation, and
        // AddItemToCartAction sends it with the cart request.
        get => Get(1);
        set => Set(value);
    }
    public Color CostColor
    {
        get => Get<Color>();
        set => Set(value);
    }
    /// <summary>
    /// Running total for the chosen quantity: for example, unit price 150 and Quantity 3 give 450.
    /// </summary>
    public MoneyObject CalculatedStoreItemPrice
    {
        get => Get<MoneyObject>();
        set => Set(value);
    }
    public MoneyObject CalculatedStoreItemPriceWithoutDiscount
    {
        get => Get<MoneyObject>();
        set => Set(value);
    }
    public ICommand PickerItemChangedCommand => MakeRelayCommand(PickerItemChangedAction);
    public ICommand AddItemToCartCommand => MakeRelayCommand(AddItemToCartAction);
    public ICommand QuantityMinusCommand => MakeRelayCommand(() =>
    {
        // Quantity never goes below 1, and at 1 the command does nothing. Sum is changed on the
        // existing objects rather than through the setters, so the change is announced explicitly.
        // For example, Quantity 2 with unit price 100 drops the total from 200 to 100.
        if (Quantity > 1)
        {
            Quantity -= 1;
            CalculatedStoreItemPrice.Sum -= StoreItem.Price.Sum;
            CalculatedStoreItemPriceWithoutDiscount.Sum -= StoreItem.PriceWithoutDiscount.Sum;
            OnPropertiesChanged(new[] { nameof(CalculatedStoreItemPrice), nameof(CalculatedStoreItemPriceWithoutDiscount) });
        }
        return Task.CompletedTask;
    });
    public ICommand QuantityPlusCommand => MakeRelayCommand(() =>
    {
        // There is no upper limit here, and each press adds one unit price to both totals.
        Quantity += 1;
        CalculatedStoreItemPrice.Sum += StoreItem.Price.Sum;
        CalculatedStoreItemPriceWithoutDiscount.Sum += StoreItem.PriceWithoutDiscount.Sum;
        OnPropertiesChanged(new[] { nameof(CalculatedStoreItemPrice), nameof(CalculatedStoreItemPriceWithoutDiscount) });
        return Task.CompletedTask;
    });
    public ICommand GoToZoomPageCommand => MakeRelayCommand(GoToZoomPageAction);
    public override async Task LoadDataAsync()
    {
        await LoadDataLayer(async () =>
        {
            // The item and FranchiseeId must both be in the navigation parameters. If either is
            // missing or the request fails, the delegate returns false and State is not set to
            // Normal.
            if (NavigationParams.TryGetValue("StoreItem", out StoreItemObject storeItem)
            && NavigationParams.TryGetValue(nameof(FranchiseeId), out int franchiseeId))
            {
                FranchiseeId = franchiseeId;
                var requestResult = await StoreDataService.GetStoreItem(franchiseeId, storeItem.Id, CancellationToken);
                if (requestResult.Status == RequestStatus.Ok)
                {
                    StoreItem = requestResult.Data;
                    // Characteristics with parent values start hidden and only
                    // PickerItemChangedAction reveals them. The rest show as a picker when they
                    // have a value list and as a free-text entry otherwise.
                    foreach (var item in StoreItem.Characteristics)
                    {
                        if (item.ParentCharacteristicValues.Any())
                        {
                            item.PickerVisible = false;
                            item.EntryVisible = false;
                        }
                        else if (item.Values.Any())
                        {
                            item.PickerVisible = true;
                            item.EntryVisible = false;
                        }
                        else
                        {
                            item.PickerVisible = false;
                            item.EntryVisible = true;
                        }
                    }
                    // Compares the prices of the item passed in navigation: black when the price
                    // and the pre-discount price are equal (also when both are null), red when
                    // they differ.
                    CostColor = storeItem.Price?.Sum == storeItem.PriceWithoutDiscount?.Sum
                        ? Color.Black
                        : Color.Red;
                    // The totals start at the unit prices, which matches the initial Quantity of
                    // 1.
                    CalculatedStoreItemPrice = StoreItem.Price.Clone();
                    CalculatedStoreItemPriceWithoutDiscount = StoreItem.PriceWithoutDiscount.Clone(); 
                    State = "Normal";
                    return true;
                }
            }
            return false;
        });
    }

    async Task AddItemToCartAction(object obj)
    {
        ShowLoading();
        // Only characteristics currently shown are sent, so hidden dependent ones are left out.
        var characteristics = StoreItem.Characteristics
            .Where(x => x.EntryVisible || x.PickerVisible).ToList();

        foreach (var item in characteristics)
        {
            // Picker characteristics send the chosen value's ValueId and no CustomerValue. Entry
            // characteristics keep whatever the user typed in CustomerValue.
            if (item.Values.Any())
            {
                item.ValueId = item.Values[item.SelectedValueIndex].ValueId;
                item.CustomerValue = null;
            }
        }

        var requestDto = new AddItemToCartRequestDto
        {
            Quantity = Quantity,
            FranchiseeId = FranchiseeId,
            CustomerId = StoreItem.CustomerId,
            ItemId = StoreItem.ItemId,
            Characteristics = characteristics
        };

        var result = await StoreDataService.AddItemToCart(requestDto, CancellationToken);
        // On success a toast confirms the add and the page navigates back. On failure the page
        // stays as it is, and the loading indicator is hidden in both cases.
        if (result.Status == RequestStatus.Ok)
        {
            ShowToast("Товар добавлен в корзину");
            await NavigateBackAsync("Normal");
        }
        HideLoading();
    }

    async Task PickerItemChangedAction(object obj)
    {
        // The command parameter is the characteristic whose picker changed, and other parameters
        // are ignored.
        if (obj is CharacteristicObject picker)
        {
            // Re-evaluates the characteristics that depend on the picker that just changed. A
            // match shows it as a picker or an entry, and anything else hides it.
            foreach (var item in StoreItem.Characteristics.Where(x => x.ParentCharacteristicValues.Any(p => p.CharacteristicId == picker.Id)))
            {
                // A match means this dependent lists the changed picker together with the value
                // now selected in it. Only direct dependents of the changed picker are
                // re-evaluated, and characteristics that depend on those are not revisited here.
                if (item.ParentCharacteristicValues.FirstOrDefault(x =>
                    x.CharacteristicId == picker.Id &&
                    x.ValueId == picker.Values[picker.SelectedValueIndex].ValueId) != null)
                {
                    if (item.Values.Any())
                    {
                        item.EntryVisible = false;
                        item.PickerVisible = true;
                    }
                    else
                    {
                        item.EntryVisible = true;
                        item.PickerVisible = false;
                    }
                }
                else
                {
                    item.EntryVisible = false;
                    item.PickerVisible = false;
                }
            }

            // Collected after the visibility pass, so newly revealed pickers contribute their
            // current selection and newly hidden ones do not.
            var pickers = StoreItem.Characteristics.Where(x => x.PickerVisible).ToList();
            foreach (var item in pickers)
            {
                if (item.Values.Any())
                {
                    item.ValueId = item.Values[item.SelectedValueIndex].ValueId;
                    item.CustomerValue = null;
                }
            }

            ShowLoading();

            // The server prices the item for the selected picker values; entry values are not part
            // of the request.
            var result = await StoreDataService.StoreItemCharacteristicPrice(StoreItem.ItemId, StoreItem.InventoryId,
                pickers.Select(x => x.ValueId).ToArray(),
                CancellationToken
                );

            if (result.Data != null)
            {
                StoreItem.Price.Sum = result.Data.TotalPrice.Sum;
                StoreItem.PriceWithoutDiscount.Sum = result.Data.TotalPriceWithoutDiscount.Sum;
                // The totals are recomputed from the new unit price rather than adjusted: for
                // example, Quantity 3 and a new unit price of 120 give 360.
                CalculatedStoreItemPrice.Sum = Quantity * StoreItem.Price.Sum;
                CalculatedStoreItemPriceWithoutDiscount.Sum = Quantity * StoreItem.PriceWithoutDiscount.Sum;
                OnPropertiesChanged(new[] { nameof(CalculatedStoreItemPrice), nameof(CalculatedStoreItemPriceWithoutDiscount) });
            }
            HideLoading();
            if (result.Status == RequestStatus.Ok)
            {
                StoreItem.Price = result.Data.TotalPrice;
            }
        }
    }
    /// <summary>
    /// The command parameter is the photo URL, and the keys PhotoUrl and Name match what
    /// StoreItemZoomPhotoViewModel reads.
    /// </summary>
    async Task GoToZoomPageAction(object obj)
    {
        if (obj is string url)
        {
            await NavigateToAsync(PageNameEnum.StoreItemZoomPhoto, NavigationModeEnum.Normal,
                new() { ["PhotoUrl"] = url, ["Name"] = StoreItem.Name});
        }
    }

    /// <summary>
    /// Raises a change notification for each name in turn.
    /// </summary>
    void OnPropertiesChanged(params string[] propertyNames)
    {
        foreach (var item in propertyNames)
        {
            OnPropertyChanged(item);
        }
    }
}

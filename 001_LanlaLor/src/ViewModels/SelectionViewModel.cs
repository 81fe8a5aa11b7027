using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Selection;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using FFImageLoading;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    /// <summary>
    /// Holds one trial application: player data in Model, positions, guardians, fitness tests and
    /// an optional attached file, sent to the server in one or two requests.
    /// </summary>
    class SelectionViewModel : BaseViewModel
    {
        public ICommand SelectPositionCommand { get => MakeRelayCommand(SelectPositionAction); }
        public ICommand SelectedPositionCommand { get => MakeRelayCommand(SelectedPositionAction); }
        public ICommand AddDelegateCommand { get => MakeRelayCommand(AddDelegateAction); }
        public ICommand DeleteDelegateCommand { get => MakeRelayCommand(DeleteDelegateAction); }
        public ICommand SendCommand { get => MakeRelayCommand(SendAction); }
        public ICommand PickFileCommand { get => MakeRelayCommand(PickFileAction); }
        public ICommand SwitchTestsVisibleCommand { get => MakeRelayCommand(SwitchTestsVisibleAction); }

        public byte[] FileBytes { get; set; }
        public SelectionRequestDto Model { get => Get<SelectionRequestDto>(); set => Set(value); }
        public bool PositionsListVisible { get => Get(Default: false); set => Set(value); }
        public List<Position> Positions { get => Get<List<Position>>(); set => Set(value); }
        public List<Delegate> SelectedDelegates { get => Get<List<Delegate>>(); set => Set(value); }

        private async Task SelectPositionAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.SelectionAmplua, NavigationModeEnum.Normal, new Dictionary<string, object>
            {
                {"Positions",Positions }
            });
        }

        public string FileName { get => Get<string>(); set => Set(value); }
        public string HighJump { get => Get<string>(); set => Set(value); }
        public string LongJump { get => Get<string>(); set => Set(value); }
        public string TenMetresFromPlace { get => Get<string>(); set => Set(value); }
        public string ThirteenMetres { get => Get<string>(); set => Set(value); }
        public string TenMetres { get => Get<string>(); set => Set(value); }
        public bool TestsVisible { get => Get(Default: false); set => Set(value); }
        public bool AcceptRegisterTerms { get => Get(Default: false); set => Set(value); }

        public string TestButtonIcon { get => Get(Default: Consts.TestButtonPlusIcon); set => Set(value); }

        public DateTime BirthDate { get => Get(Default: new DateTime(2004, 1, 1)); set => Set(value); }

        /// <summary>
        /// Toggles the tapped position by matching its display name, then assigns a new list so the
        /// setter raises a change and bound views refresh. Flipping IsSelected alone does not
        /// replace the list.
        /// </summary>
        private async Task SelectedPositionAction(object obj)
        {
            if (obj is Position position)
            {
                // Matching is by Name, so two positions with the same localized text would toggle
                // only the first.
                var resultPosition = Positions.FirstOrDefault(x => x.Name == position.Name);

                if (resultPosition != null)
                    resultPosition.IsSelected = !resultPosition.IsSelected;

                var newPositions = new List<Position>();
                newPositions.AddRange(Positions);

                Positions = newPositions;
            }
        }

        /// <summary>
        /// Builds a new list rather than adding in place, because the bound view only refreshes
        /// when the property gets a new list instance.
        /// </summary>
        private async Task AddDelegateAction(object obj)
        {
            var newDelegates = new List<Delegate>();
            newDelegates.AddRange(SelectedDelegates);
            newDelegates.Add(new Delegate(Tx.T("Pages_Selection_Parent")));
            SelectedDelegates = newDelegates;
        }

        /// <summary>
        /// Remove goes by reference here, so obj must be the same instance that is held in
        /// SelectedDelegates.
        /// </summary>
        private async Task DeleteDelegateAction(object obj)
        {
            if (obj is Delegate d)
            {
                var newDelegates = new List<Delegate>();
                newDelegates.AddRange(SelectedDelegates);
                newDelegates.Remove(d);
                SelectedDelegates = newDelegates;
            }
        }

        /// <summary>
        /// Height, Weight, positions and test labels are always sent as Russian text, whatever the
        /// UI language is.
        /// </summary>
        private async Task SendAction(object obj)
        {
            if (!Validate())
                return;

            // Appends the unit to what the user typed, for example "170" becomes "170 " plus the
            // Russian "cm" text. If the send fails and the user taps again, the unit is appended a
            // second time.
            Model.PlayerModel.Height += " " + Tx.T("Pages_Selection_Cm", new CultureInfoExt("ru"));
            Model.PlayerModel.Weight += " " + Tx.T("Pages_Selection_Kg", new CultureInfoExt("ru"));
            Model.PlayerModel.BirthDate = BirthDate.ToString("dd.MM.yyyy");
            // Maps each selected display name back to its resource key, then renders it in
            // Russian. This relies on the display name being the value of exactly one key.
            Model.PlayerModel.FootballPosition = string.Join(", ", Positions.Where(x => x.IsSelected).Select(x =>
            {
                var keyPosition = Tx.GetKeyByValue(x.Name);
                return Tx.T(keyPosition, new CultureInfoExt("ru"));
            }));

            // Each test label becomes a dictionary key, so two labels that translated to the same
            // text would throw on Add.
            Model.PlayerModel.Testing = new Dictionary<string, string>
            {
                { Tx.T("Pages_Selection_Testing1", new CultureInfoExt("ru")), TenMetresFromPlace },
                { Tx.T("Pages_Selection_Testing2",new CultureInfoExt("ru")), ThirteenMetres },
                { Tx.T("Pages_Selection_Testing3",new CultureInfoExt("ru")), TenMetres },
                { Tx.T("Pages_Selection_Testing4",new CultureInfoExt("ru")), LongJump },
                { Tx.T("Pages_Selection_Testing5",new CultureInfoExt("ru")), HighJump },
            };

            Model.DelegateModel = new List<DelegateRequestDto>();
            foreach (var d in SelectedDelegates)
                Model.DelegateModel.Add(new DelegateRequestDto
                {
                    Role = d.Name,
                    Email = d.Email,
                    Name = d.FullName,
                    Phone = d.Phone,
                    WorkPlace = d.Work
                });

            RequestResult<object> requestResult = default;
            ShowLoading();

            // With a file attached, the form goes first with WaitingForTheFiles set. The returned
            // id is then used to upload the file. If the form is refused or the id does not parse
            // or is 0, requestResult stays null and the send counts as failed.
            if (FileBytes != null)
            {
                Model.WaitingForTheFiles = true;

                var resultSelectionId = await AccountDataService.SendSelection(Model, CancellationToken);

                if (int.TryParse(resultSelectionId.Data?.ToString(), out var selectionId))
                    if (selectionId != default)
                        requestResult = await AccountDataService.SendSelection(selectionId, FileName, FileBytes, CancellationToken);
            }
            else
                requestResult = await AccountDataService.SendSelection(Model, CancellationToken);

            // Loading is hidden before the result is checked. On a status other than OK nothing is
            // shown to the user.
            HideLoading();

            if (requestResult?.Status == RequestStatus.Ok)
            {
                // Анкета отправлена, ожидайте звонка
                await ShowAlert("", Tx.T("Pages_Selection_SendMessage"));

                // A logged-in user goes back to the personal card. A guest is popped back one
                // page.
                if (!string.IsNullOrWhiteSpace(SettingsService.Login))
                    await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Detail); // Вернуться на личную карточку
                else
                    await NavigateBackAsync(); // Вернуться назад
            }
        }

        /// <summary>
        /// Storage read permission is asked for first. iOS offers a photo, video or document
        /// choice, while other platforms always use the general file picker.
        /// </summary>
        private async Task PickFileAction(object obj)
        {
            if (await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>() == PermissionStatus.Granted)
            {
                FileResult fileResult;

                if (Device.RuntimePlatform == Device.iOS)
                {
                    var result = await ShowSheet(null, Tx.T("Dialogs_Cancel"), null, Tx.T("Video"), Tx.T("Photo"), Tx.T("Document"));

                    if (result == Tx.T("Photo"))
                        fileResult = await MediaPicker.PickPhotoAsync();
                    else if (result == Tx.T("Video"))
                        fileResult = await MediaPicker.PickVideoAsync();
                    else
                        fileResult = await FilePicker.PickAsync();
                }
                else
                    fileResult = await FilePicker.PickAsync();

                // A cancelled pick leaves any earlier FileBytes and FileName unchanged.
                if (fileResult == null)
                    return;

                Stream stream = await fileResult.OpenReadAsync();
                FileBytes = stream.ToByteArray();
                FileName = fileResult.FileName;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only one alert is shown. The
        /// alerts are not awaited.
        /// </summary>
        private bool Validate()
        {
            // Если не заполнена Анкета игрока
            if (string.IsNullOrWhiteSpace(Model.PlayerModel.Name) ||
                string.IsNullOrWhiteSpace(Model.PlayerModel.SchoolName) ||
                string.IsNullOrWhiteSpace(Model.PlayerModel.Height) ||
                string.IsNullOrWhiteSpace(Model.PlayerModel.Weight) ||
                string.IsNullOrWhiteSpace(Model.PlayerModel.Email) ||
                string.IsNullOrWhiteSpace(Model.PlayerModel.CityName) ||
                SelectedDelegates.Any(x => string.IsNullOrWhiteSpace(x.Name) ||
                                           string.IsNullOrWhiteSpace(x.Phone) ||
                                           string.IsNullOrWhiteSpace(x.Email)))
            {
                ShowAlert("", Tx.T("Pages_Selection_Validation1"));
                return false;
            }

            // Если файл слишком большой
            if (FileBytes != null && FileBytes.Length > Consts.MaxSelectionFileSize)
            {
                ShowAlert("", Tx.T("Pages_Selection_FileSizeLimit"));
                return false;
            }

            // Если нет ни одного представителя 
            if (!SelectedDelegates.Any())
            {
                ShowAlert("", Tx.T("Pages_Selection_Validation2"));
                return false;
            }


            if (!AcceptRegisterTerms)
            {
                ShowAlert("", Tx.T("Pages_Selection_RegisterTermsValidation"));
                return false;
            }


            return true;
        }

        /// <summary>
        /// The icon follows visibility: minus when the tests are shown, plus when they are hidden.
        /// </summary>
        private async Task SwitchTestsVisibleAction(object obj)
        {
            TestsVisible = !TestsVisible;

            if (TestsVisible)
                TestButtonIcon = Consts.TestButtonMinusIcon;
            else
                TestButtonIcon = Consts.TestButtonPlusIcon;
        }

        /// <summary>
        /// Resets the form on every load: no guardians, all positions unselected, and an empty
        /// Model.
        /// </summary>
        public override async Task LoadDataAsync()
        {
            State = "Loading";

            if (InternetConnectionStatus == false)
            {
                State = "InternetConnectionError";
                return;
            }

            // Marks the selection page as opened in settings, a flag that persists after the first
            // visit.
            if (!SettingsService.IsSelectionOpened)
            {
                SettingsService.IsSelectionOpened = true;
            }

            SelectedDelegates = new List<Delegate>();
            Positions = new List<Position>
            {
                new Position(Tx.T("Pages_Selection_Goalkeeper")),//Вратарь
                new Position(Tx.T("Pages_Selection_WingBack")),//Крайний защитник
                new Position(Tx.T("Pages_Selection_CenterBack")),//Центральный защитник
                new Position(Tx.T("Pages_Selection_WideMidfielder")),//Боковой полузащитник
                new Position(Tx.T("Pages_Selection_DefensiveMidfielder")),//Опорный полузащитник
                new Position(Tx.T("Pages_Selection_CentralMidfielder")),//Центральный полузащитник
                new Position(Tx.T("Pages_Selection_Winger")),//Вингер
                new Position(Tx.T("Pages_Selection_CenterForward")),//Центральный нападающий
            };

            Model = new SelectionRequestDto
            {
                PlayerModel = new PlayerRequestDto()
            };

            // For a logged-in user, prefills the player from the current child and adds the user
            // as the first guardian, with the login used as the phone.
            if (!string.IsNullOrWhiteSpace(SettingsService.Login))
            {
                //getting user info
                var userResult = await AccountDataService.CurrentUser(CancellationToken);

                if (userResult.Status == RequestStatus.Ok && userResult.Data != null)
                {
                    var user = userResult.Data;

                    //getting kid info
                    var kid = user.Children.FirstOrDefault(x => x.Id == SettingsService.CurrentChildId);

                    if (kid != null)
                    {
                        Model.PlayerModel.Name = kid.LastName + " " + kid.FirstName;
                        if (kid.Birthday != null)
                            BirthDate = kid.Birthday.Value;

                        var newDelegates = new List<Delegate>();
                        newDelegates.Add(new Delegate(Tx.T("Pages_Selection_Parent"), true)
                        {
                            FullName = user.FirstName + " " + user.LastName + " " + user.MiddleName,
                            Phone = SettingsService.Login,
                            Email = user.Email
                        });

                        SelectedDelegates = newDelegates;
                    }
                }
            }
            // An error in the user request still ends in Normal, with the form left blank.
            State = "Normal";
        }
    }

    /// <summary>
    /// Name holds the role label, for example "Parent", and FullName holds the person's name. Name
    /// goes to Role in the request.
    /// </summary>
    class Delegate
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Work { get; set; }
        public bool IsSelected { get; set; }

        public Delegate(string name, bool isSelected = false)
        {
            Name = name;
            IsSelected = isSelected;
        }
    }
}

/*
 * Backs the homework list screen for the current child: it loads homework ten items at a time and
 * answers user actions by calling the account data service and navigating. Uploading an answer
 * file runs a fixed sequence: pick or capture media, open a chunked upload, send the blocks, mark
 * the homework completed, then commit, undoing the completion if the commit fails. Status changes
 * and file deletions reset SettingsService.LastHomeworkCountUpdateTime to its default and usually
 * navigate back to the homework detail page. The Page property ties the first load to the later
 * page fetches, and IsBusy stops completion toggles from overlapping.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services;
using LanlaLor.Helpers;
using Xamarin.Forms;
using static LanlaLor.DAL.DataService;
using System.Collections.ObjectModel;
using FFImageLoading;
using DynamicData;
using LanlaLor.Services.Localization;
using System.Collections.Generic;
using Xamarin.Essentials;
using System.Linq;
using LanlaLor.DAL;
using Plugin.DownloadManager;
using NativeMedia;

namespace LanlaLor.ViewModels
{
    internal class HomeworkViewModel : BaseViewModel
    {
        /// <summary>
        /// Each of these expression-bodied getters calls MakeRelayCommand on every read, so each
        /// binding that reads one gets its own command object wrapping the same handler.
        /// </summary>
        public ICommand IsCompletedChangedCommand => MakeRelayCommand(IsCompletedChangedCommandAction);
        public ICommand SelectFileCommand => MakeRelayCommand(SelectFileCommandAction);
        public ICommand SelectedHomeworkCommand => MakeRelayCommand(SelectedHomeworkAction);
        public ICommand UploadFileCommand => MakeRelayCommand(UploadFileAction);
        public ICommand DeleteFileCommand => MakeRelayCommand(DeleteFileAction);
        /// <summary>
        /// HomeworkAppearingCommand and ItemAppearingCommand run the same paging handler.
        /// </summary>
        public ICommand HomeworkAppearingCommand => MakeRelayCommand(ItemAppearingAction);
        public ICommand ItemAppearingCommand => MakeRelayCommand(ItemAppearingAction);
        /// <summary>
        /// Re-entry guard used only by IsCompletedChangedCommandAction; as a plain auto-property it
        /// raises no change notification.
        /// </summary>
        public bool IsBusy { get; set; }
        public ObservableCollection<HomeworkObject> Homework { get => Get<ObservableCollection<HomeworkObject>>(); set => Set(value); }
        /// <summary>
        /// A List copy of the current collection, built on each read; it is null while Homework is
        /// unset.
        /// </summary>
        public List<HomeworkObject> Homeworks => Homework?.ToList();
        /// <summary>
        /// Infinite scrolling: when the second-to-last item of the loaded pages appears, the next
        /// page of ten is fetched and appended.
        /// </summary>
        private async Task ItemAppearingAction(object obj)
        {
            if (obj is ItemVisibilityEventArgs event_args)
            {
                // With Page = 1 the trigger is index 8, the ninth of the first ten items; after
                // one extra page Page is 2 and the trigger becomes index 18.
                if (event_args.ItemIndex == Page * 10 - 2)
                {
                    ShowLoading();
                    // Skips Page * 10 items, so with Page = 1 it asks for items 10 to 19, the ones
                    // that follow LoadDataAsync's first page.
                    var homeworkAccordingPage = await AccountDataService.GetHomework(SettingsService.CurrentChildId, 10, Page * 10, CancellationToken);
                    // Page advances even when the request fails, so that page's range is not
                    // requested again by this handler.
                    Page++;
                    if (homeworkAccordingPage.Status == RequestStatus.Ok)
                    {
                        Homework.AddRange(homeworkAccordingPage.Data);
                    }
                    HideLoading();
                }
            }
        }

        /// <summary>
        /// Returns the chosen media file, or null when media permission is denied, the sheet is
        /// dismissed, or capture is unsupported or lacks camera permission.
        /// </summary>
        private async Task<IMediaFile> GetFile()
        {
            var mediaStatus = await Permissions.RequestAsync<SaveMediaPermission>();
            // Camera permission is asked up front on every call, but only the Camera branch checks
            // it.
            var cameraStatus = await Permissions.RequestAsync<Permissions.Camera>();
            if(mediaStatus == PermissionStatus.Granted)
            {
                // The answer is matched against the same localized strings, so the labels compared
                // below must stay identical to the ones offered here.
                var answer = await ShowSheet(null, Tx.T("Dialogs_Cancel"), null, Tx.T("Video"), Tx.T("Photo"), Tx.T("Camera"));
                MediaPickResult result;
                if (answer == Tx.T("Photo"))
                {
                    result = await MediaGallery.PickAsync(1, MediaFileType.Image);
                }
                else if (answer == Tx.T("Video"))
                {
                    result = await MediaGallery.PickAsync(1, MediaFileType.Video);
                }
                else if (answer == Tx.T("Camera") )
                {
                    if (MediaGallery.CheckCapturePhotoSupport())
                    {
                        if (cameraStatus == PermissionStatus.Granted)
                        {
                            // A captured photo is returned directly rather than through a pick
                            // result.
                            return await MediaGallery.CapturePhotoAsync();
                        }
                        else
                            return null;
                    }
                    else
                        return null;
                }
                else
                {
                    return null;
                }
                // Only the first picked file is used, since each pick allows one item.
                return result.Files.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Sends the file as full blocks of Consts.FileChunkSize bytes, in parallel batches of four
        /// while batches remain and then one at a time, followed by a final block holding the
        /// remainder.
        /// </summary>
        private async Task SendFile(string uuid, byte[] fileBytes)
        {
            // For example, with a chunk size C and a file of 10C + 5 bytes, blockCount is 10, the
            // remainder is 5, and requestCount (number of four-block batches) is 2.
            int blockCount = fileBytes.Length / Consts.FileChunkSize;
            int requestChunkSize = Consts.FileChunkSize;
            int restOfBlockCount = fileBytes.Length - requestChunkSize * blockCount;
            int requestCount = blockCount / 4;
            // Tracing the example: the while loop sends blocks 0 to 3 and 4 to 7, leaving j at 8,
            // the if sends block 8, the loop's j++ moves to 9, and the next pass sends block 9.
            for (int j = 0; j < blockCount; j++)
            {
                while (requestCount > 0)
                {
                    List<Task> tasks = new List<Task>();
                    // Each lambda reads j when it runs; that happens before j += 4 below, because
                    // the batch is awaited first.
                    var task1 = Task.Run(async () =>
                    { await DataService.AccountDataService.ChunkUploadAddFileBlock(uuid: uuid, blockCount: blockCount, blockOffset: j, blockSize: requestChunkSize, true, fileBytes.Skip(requestChunkSize * j).Take(requestChunkSize).ToArray(), CancellationToken); });
                    var task2 = Task.Run(async () =>
                    { await DataService.AccountDataService.ChunkUploadAddFileBlock(uuid: uuid, blockCount: blockCount, blockOffset: j + 1, blockSize: requestChunkSize, true, fileBytes.Skip(requestChunkSize * (j + 1)).Take(requestChunkSize).ToArray(), CancellationToken); });
                    var task3 = Task.Run(async () =>
                    { await DataService.AccountDataService.ChunkUploadAddFileBlock(uuid: uuid, blockCount: blockCount, blockOffset: j + 2, blockSize: requestChunkSize, true, fileBytes.Skip(requestChunkSize * (j + 2)).Take(requestChunkSize).ToArray(), CancellationToken); });
                    var task4 = Task.Run(async () =>
                    { await DataService.AccountDataService.ChunkUploadAddFileBlock(uuid: uuid, blockCount: blockCount, blockOffset: j + 3, blockSize: requestChunkSize, true, fileBytes.Skip(requestChunkSize * (j + 3)).Take(requestChunkSize).ToArray(), CancellationToken); });
                    tasks.Add(task1);
                    tasks.Add(task2);
                    tasks.Add(task3);
                    tasks.Add(task4);
                    // Waits until all four requests finish, so the next batch never overlaps this
                    // one.
                    await Task.WhenAll(tasks);
                    j += 4;
                    requestCount--;
                }
                // Once every batch has gone, the remaining full blocks are sent singly, one per
                // pass of the for loop.
                if (requestCount == 0 && j < blockCount)
                {
                    await DataService.AccountDataService.ChunkUploadAddFileBlock(uuid: uuid, blockCount: blockCount, blockOffset: j, blockSize: requestChunkSize, true, fileBytes.Skip(requestChunkSize * j).Take(requestChunkSize).ToArray(), CancellationToken);
                }
            }
            // The tail block goes at offset blockCount, carrying the bytes beyond the last full
            // block, with blockSize set to their count.
            await DataService.AccountDataService.ChunkUploadAddFileBlock(uuid: uuid, blockCount: blockCount, blockOffset: blockCount, blockSize: restOfBlockCount, true, fileBytes.Skip(requestChunkSize * blockCount).ToArray(), CancellationToken);
            return;
        }

        /// <summary>
        /// The Android loading indicator is shown before the picker opens, while on iOS it is shown
        /// only after a file has been chosen.
        /// </summary>
        private async Task UploadFileAction(object obj)
        {
            if (obj is HomeworkObject data)
            {
                try
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        ShowLoading();
                    }
                    var file = await GetFile();
                    if(file == null)
                    {
                        HideLoading();
                        return;
                    }
                    // The MIME type is derived from the rebuilt name, so a file with no usable
                    // extension depends on what MimeTypes returns for it.
                    var mimeType = MimeTypes.GetMimeType(file.NameWithoutExtension + "." + file.Extension);
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        ShowLoading();
                    }
                    // The whole file is read into memory before the upload begins, since both
                    // upload paths slice this array.
                    var fileBytes = (await file.OpenReadAsync()).ToByteArray();
                    var startFileUploadRequest = await DataService.AccountDataService.ChunkUploadNewFile(fileName: file.NameWithoutExtension + "." + file.Extension, mimetype: mimeType, filesize: fileBytes.Length, toCompress: false, true, CancellationToken);
                    if (startFileUploadRequest.Status == RequestStatus.Ok)
                    {
                        var uuid = startFileUploadRequest.Data.Uuid;
                        // Files of at least one chunk go through SendFile; smaller ones are sent
                        // as a single block with blockCount and offset both 1.
                        if (fileBytes.Length >= Consts.FileChunkSize)
                        {
                            await SendFile(uuid, fileBytes);
                        }
                        else
                        {
                            await DataService.AccountDataService.ChunkUploadAddFileBlock(uuid, 1, 1, fileBytes.Length, true, fileBytes, CancellationToken);
                        }
                        // The homework is marked completed before the commit so the upload counts
                        // as the answer; clearing the last update time forces the homework count
                        // to be refreshed.
                        await DataService.AccountDataService.ChangeHomeworkStatus(data.Id, SettingsService.CurrentChildId, true, false, "", new byte[0], CancellationToken);
                        SettingsService.LastHomeworkCountUpdateTime = default(DateTime);
                        var commit = await DataService.AccountDataService.ChunkUploadCommit(uuid, contentType: mimeType, data.Id, SettingsService.CurrentChildId, CancellationToken);
                        // A failed commit sets the completion flag back to false so the homework
                        // does not stay completed without its file.
                        if (commit.Status != RequestStatus.Ok)
                        {
                            await DataService.AccountDataService.ChangeHomeworkStatus(data.Id, SettingsService.CurrentChildId, false, false, "", new byte[0], CancellationToken);
                        }
                        await NavigateToAsync(PageNameEnum.Homework, NavigationModeEnum.Detail);
                    }
                    // When the upload cannot be started, the indicator is simply hidden and no
                    // message is shown.
                    HideLoading();
                }
                catch (Exception e)
                {
                    HideLoading();
                    await ShowAlert(body: e.Message, okTxt: Tx.T("Dialogs_Ok"));
                }
            }
        }

        /// <summary>
        /// Finds the homework that owns the tapped file and continues only when the converter check
        /// with notFileConcern true returns true.
        /// </summary>
        private async Task DeleteFileAction(object obj)
        {
            if(obj is UploadedFilesFullInfoObject file)
            {
                var homework = Homework.FirstOrDefault(x => x.UploadedByClientFilesFullInfo.Any(f => f.Id == file.Id));
                if (!UI.Converters.Converters.IsHomeworkOverdue(homework: homework, notFileConcern: true))
                    return;
                if (homework != null)
                {
                    // When this is the only uploaded file, the homework's status is set to not
                    // completed rather than calling DeleteHomeworkClientFile.
                    if (homework.UploadedByClientFilesFullInfo.Count == 1)
                    {
                        ShowLoading();
                        await DataService.AccountDataService.ChangeHomeworkStatus(homework.Id, SettingsService.CurrentChildId, false, false, "", new byte[0], CancellationToken);
                        HideLoading();
                        SettingsService.LastHomeworkCountUpdateTime = default(DateTime);
                        await NavigateToAsync(PageNameEnum.Homework, NavigationModeEnum.Detail);
                    }
                    else
                    {
                        ShowLoading();
                        // The flag argument is passed as the lowercase string "false".
                        var response =  await DataService.AccountDataService.DeleteHomeworkClientFile(SettingsService.CurrentChildId, homework.Id, file.Id, false.ToString().ToLower(), CancellationToken);
                        HideLoading();
                        if(response.Status == RequestStatus.Ok)
                        {
                            await NavigateToAsync(PageNameEnum.Homework, NavigationModeEnum.Detail);
                        }
                    }
                }
            }
        }

        private async Task SelectedHomeworkAction(object obj)
        {
            if (obj is HomeworkObject homework)
            {
                await NavigateToAsync(PageNameEnum.HomeworkDetailInfo, NavigationModeEnum.Normal, new Dictionary<string, object> { { "Homework", homework } });
            }
        }

        /// <summary>
        /// homework.IsCompleted already holds the new value set by the checkbox binding when this
        /// runs.
        /// </summary>
        private async Task IsCompletedChangedCommandAction(object obj)
        {
            if (obj is HomeworkObject homework)
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                // Marking complete a homework that requires an answer file but has none is
                // reverted locally and explained with an alert.
                if (homework.IsCompleted && homework.IsRequiredAnswerFile && !homework.UploadedByClientFilesFullInfo.Any())
                {
                    homework.IsCompleted = false;
                    await ShowAlert(body: Tx.T("Pages_Homework_RequiredFile"), okTxt: Tx.T("Dialogs_Ok"));
                    IsBusy = false;
                    return;
                }
                // Unchecking a homework that has uploaded files asks for confirmation; on cancel
                // the page is navigated to again instead of the local flag being reset.
                if (homework.UploadedByClientFilesFullInfo.Any(x => true) && homework.IsCompleted == false)
                {
                    if (!await ShowQuestion(body: Tx.T("Pages_Homework_Incomplete"), questionTxt: Tx.T("Dialogs_Yes"), cancelTxt: Tx.T("Dialogs_Cancel")))
                    {
                        await NavigateToAsync(PageNameEnum.Homework, NavigationModeEnum.Detail);
                        IsBusy = false;
                        return;
                    }
                }
                ShowLoading();
                // Sends whatever value IsCompleted now holds, so the server follows the checkbox.
                await AccountDataService.ChangeHomeworkStatus(homework.Id, SettingsService.CurrentChildId, homework.IsCompleted, false, "", new byte[0], CancellationToken);
                HideLoading();
                SettingsService.LastHomeworkCountUpdateTime = default(DateTime);
                IsBusy = false;
                // Homework that requires a file navigates to the detail page again after the
                // status change.
                if (homework.IsRequiredAnswerFile)
                {
                    await NavigateToAsync(PageNameEnum.Homework, NavigationModeEnum.Detail);

                }
            }
        }

        /// <summary>
        /// Routes a file by its URL: m3u8 streams go to the web viewer, jpg, jpeg and png images go
        /// to the image page with the file title, on iOS everything else opens in the browser, and
        /// elsewhere the file is downloaded once and opened in an external app.
        /// </summary>
        private async Task SelectFileCommandAction(object obj)
        {
            if (obj is UploadedFilesFullInfoObject file)
            {
                string url = file.Path;
                if (url.Contains("m3u8"))
                {
                    await NavigateToAsync(PageNameEnum.HomeworkWebViewer, NavigationModeEnum.Normal, new Dictionary<string, object> { { "url", url } });
                    return;
                }
                if (url.Contains(".jpg") || url.Contains(".jpeg") || url.Contains(".png"))
                {
                    await NavigateToAsync(PageNameEnum.HomeworkFileView, NavigationModeEnum.Normal, new Dictionary<string, object> { { "image", url }, { "title", file.Title } });
                    return;
                }
              
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Browser.OpenAsync(url);
                    return;
                }
                var status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                status.TryGetValue(Plugin.Permissions.Abstractions.Permission.Storage, out var storageStatus);
                if (storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    string destinationPath;
                    // A file already present for this URL is opened from its stored path without
                    // downloading again.
                    bool fileIsDownloaded = await DependencyService.Get<IPlatformService>().FileExists(url);
                    if (!fileIsDownloaded)
                    {
                        ShowLoading();

                        var downloadManager = CrossDownloadManager.Current;
                        var downloadedFile = downloadManager.CreateDownloadFile(url);
                        downloadManager.Start(downloadedFile, autoStartOnConnectivity: true);
                        // Polls every 500 ms until the download manager's queue is empty, so the
                        // wait covers every queued download, not only this one.
                        while (downloadManager.Queue.Count() != 0)
                        {
                            await Task.Delay(500);
                        }
                        destinationPath = downloadedFile.DestinationPathName;
                        HideLoading();
                    }
                    else
                    {
                        destinationPath = await DependencyService.Get<IPlatformService>().FileGetPathByUrl(url);
                    }
                    try
                    {
                        // Failures to open the file are only written to the console.
                        await DependencyService.Get<IPlatformService>().OpenFileInExternalAppAsync(destinationPath);
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the first ten items; returning false tells LoadDataLayer the load failed, while an
        /// empty list still counts as success with State "NoData".
        /// </summary>
        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                var res = await AccountDataService.GetHomework(SettingsService.CurrentChildId, 10, 0, CancellationToken);

                if (res.Status == RequestStatus.Ok && res.Data != null)
                {
                    if (res.Data.Any() != true)
                    {
                        State = "NoData";
                        return true;
                    }
                    // Replaces the collection, so items appended by paging are discarded on
                    // reload.
                    Homework = new ObservableCollection<HomeworkObject>(res.Data);
                    State = "Normal";
                    return true;
                }
                return false;
            });
        }
        /// <summary>
        /// Starts at 1 because LoadDataAsync has already fetched page zero's ten items.
        /// </summary>
        public int Page { get; set; } = 1;
    }
}

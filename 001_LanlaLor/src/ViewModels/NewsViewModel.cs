/*
 * Loads news for the current user's city and lists it. Choosing an item opens the detail page with
 * the item under "News", which NewsDetailViewModel reads. The user is fetched first because the
 * news request needs the city id from the profile. Progress and failures are reported through
 * State.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels
{
    class NewsViewModel : BaseViewModel
    {
        public ICommand SelectedNewsCommand => MakeRelayCommand(SelectedNewsAction);

        public System.Collections.Generic.List<NewsObject> News
        {
            get => Get<System.Collections.Generic.List<NewsObject>>();
            set => Set(value);
        }

        private async Task SelectedNewsAction(object obj)
        {
            // Arguments that are not a NewsObject are ignored.
            if (obj is NewsObject newsObject)
                await NavigateToAsync(PageNameEnum.NewsDetail, parameters: new System.Collections.Generic.Dictionary<string, object> { { "News", newsObject }});
        }

        public override async Task LoadDataAsync()
        {
            State = Consts.Loading;

            if (!InternetConnectionStatus)
            {
                State = Consts.InternetConnectionError;
                return;
            }

            // If this request fails or returns no data, control skips to the final Error state
            // without requesting news.
            var userRequest = await DataService.AccountDataService.CurrentUser(CancellationToken);

            if (userRequest.Status == RequestStatus.Ok && userRequest.Data != null)
            {
                var user = userRequest.Data;

                // The city id falls back to 1 when the profile has none. The other arguments are
                // fixed values, apart from the current Language and the page's cancellation token.
                var request = await DataService.AccountDataService.GetNews("Football",
                                                                            user.CityId ?? 1,
                                                                            100,
                                                                            Language,
                                                                            null,
                                                                            CancellationToken);

                // A non-empty result gives Normal, an empty one gives NoData, and a failed request
                // or null data gives Error, with News left unchanged in both of the last two
                // cases.
                if (request.Status == RequestStatus.Ok && request.Data != null)
                {
                    if (request.Data.Any())
                    {
                        News = request.Data.ToList();
                    }

                    else
                    {
                        State = Consts.NoData;
                        return;
                    }
                }

                else
                {
                    State = Consts.Error;
                    return;
                }

                State = Consts.Normal;
                return;
            }

            State = Consts.Error;
        }
    }
}

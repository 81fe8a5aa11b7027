/*
 * Backs the new-subscription form. LoadDataAsync fetches the current user and the subscription
 * price info, keeps the non-deleted children and selects the one passed as "CurrentChildId".
 * Setting CurrentChild cascades: it picks that child's priced groups and then sets CurrentGroup,
 * and that in turn fills the price list, the default price and the manager phone. SubscriptionInfo
 * must be assigned before CurrentChild, or the cascade is skipped. BuyCommand hands the final
 * selections to the payment page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;
using Plugin.Messaging;

namespace LanlaLor.ViewModels
{
    internal class NewSubscriptionViewModel : BaseViewModel
    {
        public ICommand BuyCommand => MakeRelayCommand(BuyAction);

        public ObservableCollection<ChildObject> Children
        {
            get => Get<ObservableCollection<ChildObject>>();
            set => Set(value);
        }

        public ChildObject CurrentChild
        {
            get => Get<ChildObject>(new ChildObject());
            set
            {
                Set(value);

                // The cascade runs only after SubscriptionInfo is loaded and for a non-null child,
                // which is why LoadDataAsync assigns SubscriptionInfo first.
                if (SubscriptionInfo != null && value != null)
                {
                    var childSubscriptionInfo = SubscriptionInfo.FirstOrDefault(x => x.Id == value.Id);

                    // Groups without any price are dropped. A child with no info entry gets an
                    // empty list rather than null, so the lookups in the CurrentGroup setter
                    // return null instead of throwing.
                    SubscriptionInfoGroups = childSubscriptionInfo?.Groups.Where(x => x.SubscriptionPrices.Any()).ToList()
                                             ?? new List<SubscriptionInfoGroupObject>();

                    // The group is taken from the child's own Groups, not from the priced list. It
                    // can therefore be a group with no prices, and then SubscriptionPrices ends up
                    // empty and CurrentPrice null.
                    CurrentGroup = CurrentChild.Groups.FirstOrDefault();
                }
            }
        }

        public DateTime DateStartFrom
        {
            get => Get(DateTime.Now);
            set => Set(value);
        }

        public GroupObject CurrentGroup
        {
            get => Get<GroupObject>();
            set
            {
                Set(value);
                if (CurrentGroup != null)
                {
                    {
                        // The group is matched to its priced entry by Id. When there is no match,
                        // the empty list keeps the price picker bound to a non-null source.
                        SubscriptionPrices = SubscriptionInfoGroups.FirstOrDefault(x => x.Id == CurrentGroup.Id)
                                                   ?.SubscriptionPrices
                                               ?? new List<SubscriptionPriceObject>();
                    }

                    // The first price is preselected, or null when the group has no priced entry.
                    CurrentPrice = SubscriptionInfoGroups.FirstOrDefault(x => x.Id == CurrentGroup.Id)?.SubscriptionPrices
                        .FirstOrDefault();
                    
                    // The phone comes from the school whose Id equals the group's SchoolId.
                    // ContactPhone is preferred, and ManagerPhone is used when it is blank. If no
                    // school matches, the result stays null.
                    ManagerPhone = CurrentChild.Schools.FirstOrDefault(x => x.Id == CurrentGroup.SchoolId)?.ContactPhone;

                    if (string.IsNullOrWhiteSpace(ManagerPhone))
                        ManagerPhone = CurrentChild.Schools.FirstOrDefault(x => x.Id == CurrentGroup.SchoolId)
                            ?.ManagerPhone;
                }

                else
                {
                    // With no group selected, the price list and phone are cleared so the form
                    // shows nothing to buy or call.
                    SubscriptionPrices = new List<SubscriptionPriceObject>();

                    ManagerPhone = null;
                }
            }
        }

        public SubscriptionPriceObject CurrentPrice
        {
            get => Get<SubscriptionPriceObject>();
            set => Set(value);
        }

        public List<SubscriptionPriceObject> SubscriptionPrices
        {
            get => Get<List<SubscriptionPriceObject>>();
            set => Set(value);
        }
        public List<SubscriptionInfoGroupObject> SubscriptionInfoGroups
        {
            get => Get<List<SubscriptionInfoGroupObject>>();
            set => Set(value);
        }

        public List<SubscriptionInfoObject> SubscriptionInfo
        {
            get => Get<List<SubscriptionInfoObject>>();
            set => Set(value);
        }

        public List<Months> Months
        {
            get => Get<List<Months>>();
            set => Set(value);
        }

        public Months CurrentMonth
        {
            get => Get<Months>();
            set => Set(value);
        }

        public string ManagerPhone
        {
            get => Get<string>();
            set => Set(value);
        }
       
        public ICommand CallCommand => MakeRelayCommand(CallAction);

        public NewSubscriptionViewModel()
        {
            Months = new List<Months>();

            // Builds twelve entries, from the current month (i = 0) through eleven months ahead (i
            // = 11), and preselects the first.
            for (int i = 0; i < 12; i++)
            {
                Months.Add(new Months
                {
                    DateTime = DateTime.Now.AddMonths(i)
                });
            }

            CurrentMonth = Months[0];
        }
      
        
        /// <summary>
        /// Dials the command parameter's text only when the device reports it can make calls;
        /// otherwise the command does nothing.
        /// </summary>
        private Task CallAction(object o)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;

            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(o.ToString());

            return Task.CompletedTask;
        }
        
        /// <summary>
        /// The payment page receives the current selections under these keys. "Months" carries the
        /// chosen month's DateTime, and "StartDate" carries DateStartFrom.
        /// </summary>
        private async Task BuyAction(object o)
        {
            await NavigateToAsync(PageNameEnum.SubscriptionPay, parameters: new Dictionary<string, object>
            {
                {
                    "CurrentGroup", CurrentGroup
                },
                {
                   "CurrentChild", CurrentChild
                },
                {
                    "CurrentPrice", CurrentPrice
                },
                {   "Months" , CurrentMonth.DateTime
                },
                {
                   "StartDate", DateStartFrom
                }
            });
        }

        public override async Task LoadDataAsync()
        {
            State = Consts.Loading;
            
            if (!InternetConnectionStatus)
            {
                State = Consts.InternetConnectionError;
                return;
            }

            // Without "CurrentChildId" no request is made and the page ends in Error.
            if (NavigationParams.TryGetValue("CurrentChildId", out long childId))
            {
                // The user request is awaited first but checked after the prices. This lets
                // SubscriptionInfo be set before CurrentChild triggers its cascade.
                var currentUserRequest = await DataService.AccountDataService.CurrentUser(CancellationToken);

                var request = await DataService.AccountDataService.GetSubscriptionPrice(CancellationToken);

                if (request.Status == RequestStatus.Ok && request.Data != null)
                {
                        SubscriptionInfo = request.Data.ToList();
                }
                else
                {
                    State = Consts.Error;
                    return;
                }
                
                
                
                if (currentUserRequest.Status == RequestStatus.Ok && currentUserRequest.Data != null)
                {
                    // Deleted children are left out. If childId is not among the rest,
                    // CurrentChild becomes null, the cascade is skipped, and State still ends as
                    // Normal.
                    var children = currentUserRequest.Data.Children.Where(x => !x.IsDeleted).ToList();

                    Children = new ObservableCollection<ChildObject>(children);

                    CurrentChild = Children.FirstOrDefault(x => x.Id == childId);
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

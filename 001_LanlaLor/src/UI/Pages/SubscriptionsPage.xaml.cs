using LanlaLor.BLL.Helpers;
using LanlaLor.DAL.Models.Common.Child;
using LanlaLor.DAL.Models.Subscriptions.StudentDashboard.SubscriptionsPaymentStatus;
using LanlaLor.DAL.Models.Subscriptions.StudentDashboard.SubscriptionsPaymentStatusHistory;
using LanlaLor.DAL.Services;
using LanlaLor.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SubscriptionInstallment = LanlaLor.DAL.Models.Subscriptions.ParentDashboard.SubscriptionPaymentStatus.SubscriptionInstallment;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionsPage : BasePage
    {
        public SubscriptionsPage()
        {
            // Builds the controls declared in this page's XAML; fields for named elements stay
            // null until it runs, so it must come first.
            InitializeComponent();
        }
    }
}

/*
 * Decides, each time the education materials page appears, which student panel to bring into view,
 * using values the caller sets before navigating. A nonzero student id is routed by the type
 * string. "P" scrolls the student button collection until the matching item reports itself
 * selected. "T" and "S" run the size-changed handlers, and "S" also loads materials. With no
 * student id, no home panel value and a type other than "T", only the size-changed handler runs;
 * the panel collection is then made visible.
 */
using System;
using System.Net.Http;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using LanlaLor.DAL;
using LanlaLor.UI.Utility;
using LanlaLor.DAL.DataObjects;

using LanlaLor.UI.Platform_Service;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EducationMaterialsPage : BasePage
    {
        /// <summary>
        /// The default of 0 means no student was passed, which skips the student-specific branch
        /// below.
        /// </summary>
        public int? StudentIdSentFromProfilePage { get; set; } = 0;
        public string StypeSentFromProfilePage { get; set; } = "";
        public string BtPanelSentFromHomePage { get; set; } = "";

        ObservableCollection<EducationMaterialObject> MyMaterialsCollection { get; set; }
        ObservableCollection<EducationMaterialObject> AllMaterialsCollection { get; set; }
        ObservableCollection<EducationMaterialObject> AllMaterialsSearchedCollection { get; set; }

        public EducationMaterialsPage()
        {
            InitializeComponent();
            NavigationPage.SetTitleIconImageSource(this, new FileImageSource
            {
                File = AppResources.IconStudentProfile,
            });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await Task.Run(delegate
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!StudentIdSentFromProfilePage.Equals(0))
                    {
                        // This work is queued as a separate main-thread callback, so it runs after
                        // the current callback has already made the panel collection visible.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (StypeSentFromProfilePage == "P")// from Parents
                            {
                                // Only the first item whose StudentInfoID matches is handled,
                                // because of the break below.
                                foreach (var std in MyMaterialsCollection1)
                                {
                                    if (std != null && std.StudentInfoID == StudentIdSentFromProfilePage)
                                    {
                                        if (std.IsSelected == false)
                                        {
                                            // Scrolls to the item every 500 ms until its
                                            // IsSelected turns true; the loop itself never sets
                                            // it.
                                            do
                                            {
                                                colStudentBtnPanels.ScrollTo(std, ScrollToPosition.Start, false);
                                                await Task.Delay(500);
                                            } while (std.IsSelected == false);
                                        }


                                        // IsBusy is cleared only once a matching student is found.
                                        IsBusy = false;
                                        break;
                                    }
                                }
                            }
                            else if (StypeSentFromProfilePage == "T" || StypeSentFromProfilePage == "S")// from Teacher  or Student
                            {
                                IsBusy = false;
                                MainStudentBtnSizeChangedWithCheckOfSpecificStudentID();

                                MainStudentBtnSizeChanged(this, null);
                                if (StypeSentFromProfilePage == "S")
                                {
                                    // Of the three types, only "S" loads materials here.
                                    LoadEducationMaterials(false, false, false);
                                }
                            }
                        });
                    }
                    else if (!BtPanelSentFromHomePage.Equals(""))
                    {
                    }
                    else if (StypeSentFromProfilePage == "T")// from Teacher
                    {
                    }
                    else
                    {
                        MainStudentBtnSizeChanged(this, null);
                    }
                    // Runs for every branch, including the empty ones.
                    colStudentBtnPanels.IsVisible = true;
                });

            });

        }
    }
}

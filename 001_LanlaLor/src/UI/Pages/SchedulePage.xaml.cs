/*
 * Code-behind for a Xamarin.Forms page derived from BasePage; its only logic is the constructor,
 * which loads the page's compiled XAML layout.
 */
using Xamarin.CommunityToolkit.Effects;
using LanlaLor.Helpers;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using LanlaLor.UI.Controls;
using LanlaLor.DAL;
using LanlaLor.Services;
using Xamarin.Essentials;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Microcharts;
using SkiaSharp;
using Microcharts.Forms;
using Syncfusion.XForms.TabView;
using FluentDateTime;
using Xamarin.Forms.Internals;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SchedulePage : BasePage
    {
        public SchedulePage()
        {
            // Creates the controls declared in the page's XAML; any element named there is null
            // until this call returns.
            InitializeComponent();
        } 
    }
}

/*
 * Displays article HTML passed under "HtmlContent", with its heading taken from "title". Before
 * exposing the HTML it adjusts it: on iOS it is prefixed and wrapped by two format strings from
 * Consts. On every platform, protocol-relative image sources are made absolute. GoBack and
 * GoForward are delegates assigned from outside; the two commands only invoke them.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    class EducationMaterialHtmlWebViewerViewModel : BaseViewModel
    {
        #region Properties

        public string Title { get => Get<string>(string.Empty); set => Set(value); }
        public String Html { get => Get<String>(string.Empty); set => Set(value); }
        public Action GoBack { get => Get<Action>(); set => Set(value); }
        public Action GoForward { get => Get<Action>(); set => Set(value); }

        #endregion
        #region Commands
        public ICommand GoBackCommand => MakeRelayCommand(GoBackAction);
        public ICommand GoForwardCommand => MakeRelayCommand(GoForwardAction);

        #endregion


        #region Methods
        public override Task LoadDataAsync()
        {
            string html;
            // Without "HtmlContent" the Html property keeps its empty-string default.
            if (NavigationParams.TryGetValue("HtmlContent", out html))
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    FixHtmlForIos(ref html);
                }
                html = html.Replace("src=\"//", "src=\"https://");
                Html = html;

            }
            string title;
            if (NavigationParams.TryGetValue("title", out title))
            {
                Title = title;
            }
            return Task.CompletedTask;

        }
        #endregion

        #region Actions
        /// <summary>
        /// GoBack must be assigned before this command fires, because it is invoked directly.
        /// </summary>
        Task GoBackAction()
        {
            GoBack.Invoke();
            return Task.CompletedTask;
        }

        Task GoForwardAction()
        {
            GoForward.Invoke();
            return Task.CompletedTask;
        }


        #endregion
        /// <summary>
        /// Order matters: the encoding prefix is added first, and the combined text is then
        /// inserted into the font-size format string as argument index 1, with null at index 0.
        /// </summary>
        void FixHtmlForIos(ref string htmlContent)
        {
            htmlContent = Consts.FixEncodingForIos + htmlContent;
            htmlContent = String.Format(Consts.FixHtmlFontSizeForIos, null, htmlContent);
        }

    }
}

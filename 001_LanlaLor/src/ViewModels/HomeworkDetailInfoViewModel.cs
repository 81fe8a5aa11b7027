/*
 * Shows one homework item received through navigation, rewriting its HTML before exposing it. On
 * iOS the markup is first given the encoding prefix and a viewport and sizing wrapper. On every
 * platform, protocol-relative image sources then get an explicit https scheme. The result is
 * published through the Homework property.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    class HomeworkDetailInfoViewModel : BaseViewModel
    {
        public HomeworkObject Homework
        {
            get => Get<HomeworkObject>();
            set => Set(value);
        }

        public override Task LoadDataAsync()
        {
            // When no homework was passed, nothing is rewritten and Homework keeps its previous
            // value.
            if (NavigationParams.TryGetValue(nameof(Homework), out HomeworkObject homework))
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    FixHtmlForIos(homework);
                }

                homework.HtmlContent = homework.HtmlContent.Replace("src=\"//", "src=\"https://");

                // Assigned last, so the property only receives HTML that has been fully rewritten.
                Homework = homework;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Prepends Consts.FixEncodingForIos, then wraps everything in a viewport meta tag and
        /// styles that fit images and iframes to the screen width.
        /// </summary>
        private void FixHtmlForIos(HomeworkObject obj)
        {
            obj.HtmlContent = Consts.FixEncodingForIos + obj.HtmlContent;
            obj.HtmlContent = "<header><meta name=\"viewport\" content=\"width=device-width\">\r\n" +
                                    "                                    <style>body{\r\n" +
                                        "                                        iframe { border - radius: 8px; max-width: 100%; max-height: 220px; display: block; margin-left: auto; margin-right: auto;}\r\n" +
                                        "                                        img{display: inline;height: auto;max-width: 100%;}\r\n" +
                                    "                                    </style></header><body>" + obj.HtmlContent + "</body>";
        }

    }
}

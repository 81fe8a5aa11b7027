/*
 * Holds app-wide settings as static members of one class: the server address read from the
 * LANLALOR_API_URL environment variable with a fallback, URL and HTML templates with
 * composite-format placeholders, embedded-resource icon paths, page-state names and string keys.
 * The only work done here is static field initialization, which runs in textual order, so any
 * field built from ApiUrl has to stay below it. Callers fill the {0} and {1} placeholders, for
 * example with string.Format, before using a template.
 */
using LanlaLor.DAL.Enums;
using Xamarin.Forms.Xaml;

namespace LanlaLor;
public class Consts
{
    /// <summary>
    /// Base server address with no trailing slash. The thumbnail templates below are built on it.
    /// </summary>
    public static readonly string ApiUrl = System.Environment.GetEnvironmentVariable("LANLALOR_API_URL") ?? "https://erp.example";
    public const string CompanyName = "Northfield Club";
    public const string SchoolType = "Football";
    public const string SchoolWebSite = "https://school.example/";
    // The school portal (skills card); LANLALOR_API_URL points it at the same server as ApiUrl.
    public static readonly string PortalUrl = System.Environment.GetEnvironmentVariable("LANLALOR_API_URL") ?? "https://portal.example";
    public const string AppStoreUrl = "https://apps.apple.com/us/app/sample-school/id0000000000";
    public const string GooglePlayUrl = "https://play.google.com/store/apps/details?id=com.example.schoolapp";
    public const FirebaseProjType FirebaseProj = FirebaseProjType.DravaRex;
    public const SchoolTypeApiEnum schoolTypeApiEnum = SchoolTypeApiEnum.Football;

    /// <summary>
    /// The field has the same name as its type, so the right-hand side is fully qualified to refer
    /// to the enum type rather than to this field.
    /// </summary>
    public const XamlCompilationOptions XamlCompilationOptions = Xamarin.Forms.Xaml.XamlCompilationOptions.Compile;
    public static readonly string SupportEmail = "support@erp.example";

    /// <summary>
    /// Each of these keys holds its own field name as text. Code that matches on the string value
    /// keeps working only while that text stays unchanged.
    /// </summary>
    public static string DialogAlertMessage = "DialogAlertMessage";
    public static string DialogSheetMessage = "DialogSheetMessage";
    public static string DialogQuestionMessage = "DialogQuestionMessage";
    public static string DialogEntryMessage = "DialogEntryMessage";
    public static string DialogShowLoadingMessage = "DialogShowLoadingMessage";
    public static string DialogHideLoadingMessage = "DialogHideLoadingMessage";
    public static string DialogToastMessage = "DialogToastMessage";
    public static string ChangeLanguageMessage = "ChangeLanguageMessage";
    public static string ChangeData = "ChangeData";
    public static string AllowChangeOrientation = "AllowChangeOrientation";
    public static string DisallowChangeOrientation = "DisallowChangeOrientation";
    public static string OpenMasterPage = "OpenMasterPage";
    public static string OpenNotification = "OpenNotification";
    public static string SetMapPin = "SetMapPin";
    public static string FocusMapPin = "FocusMapPin";
    public static string SendImageFromEditor = "SendImageFromEditor";
    public static string ChangeMasterPageStatus = "ChangeMasterPageStatus";
    public static string UpdateThumbnail = "UpdateThumbnail";
    public static string StoreCategories = "StoreCategories";
    public static string UpdateSlideMenuForLanguage = "UpdateSlideMenuForLanguage";
    public static string OpenOfferAgreements = "OpenOfferAgreements";

    // Page-state names; each equals the State of its StateCondition.
    public const string Loading = "Loading";
    public const string Normal = "Normal";
    public const string Error = "Error";
    public const string NoData = "NoData";
    public const string InternetConnectionError = "InternetConnectionError";

    // Preferences key (read through nameof) of the last day the outdated version may be used.
    public static readonly string LastDateForUpdate = nameof(LastDateForUpdate);



    //Api key for AppCenter
    public static readonly string AppCenterAndroidKey = "YOUR_APPCENTER_ANDROID_KEY";
    public static readonly string AppCenterIosKey = "YOUR_APPCENTER_IOS_KEY";

    /// <summary>
    /// Static initializers run top to bottom, so ApiUrl is already set when these templates are
    /// built. If ApiUrl were moved below them, it would still be null here, and the templates would
    /// start with the bare path. Example: string.Format(ChildThumbnail, 42) gives ApiUrl followed
    /// by /api/ru/ClientApplication/v1/Thumb?childId=42.
    /// </summary>
    public static readonly string ChildThumbnail = ApiUrl + "/api/ru/ClientApplication/v1/Thumb?childId={0}";
    /// <summary>
    /// Same pattern as ChildThumbnail, but the {0} value is passed as userId.
    /// </summary>
    public static readonly string UserThumbnail = ApiUrl + "/api/ru/ClientApplication/v1/Thumb?userId={0}";
    public static readonly string InsuranceOfferUrl = "https://www.goprotect.ru/doc/ofertaNS.pdf";
    public static readonly string InsuranceLicenseUrl = "https://www.goprotect.ru/doc/uslovia.pdf";

    /// <summary>
    /// The chunk size is 10,000,000 and the selection limit is 5,000,000, so the chunk value is
    /// twice the selection limit.
    /// </summary>
    public static readonly int FileChunkSize = 10000000;
    public static readonly int MaxSelectionFileSize = 5000000;
    /// <summary>
    /// This is a single space, not an empty string.
    /// </summary>
    public static readonly string MasterPageTitle = " ";
    public static readonly string MasterPageIconImageSource = "hamburgermenu.png";
    public static readonly string FixEncodingForIos = "<meta charset='UTF-8'>";

    /// <summary>
    /// {0} is a width in pixels and {1} is the body markup. Example: formatting with 360 and
    /// "&lt;p&gt;Hi&lt;/p&gt;" produces a body tag with style max-width:360px that wraps that
    /// paragraph. The viewport tag fixes the scale at 1.2 and turns off user zoom.
    /// </summary>
    public static readonly string FixHtmlFontSizeForIos =
        "<header><meta name='viewport' content='width=device-width, initial-scale=1.2, maximum-scale=1.2, minimum-scale=1.2, user-scalable=no'></header>" +
        "<body style='max-width:{0}px'>{1}</body>";

    public static readonly string SyncfusionKey = "YOUR_SYNCFUSION_LICENSE_KEY";
    public static readonly string RightIconPath = "caret-right-solid.svg";
    public static readonly string DownIconPath = "caret-down-solid.svg";
    public static readonly string TestButtonPlusIcon = "resource://LanlaLor.Resources.plus-solid.svg";
    public static readonly string TestButtonMinusIcon = "resource://LanlaLor.Resources.minus-solid.svg";
    public static readonly string FrozenIconPath = "resource://LanlaLor.Resources.frozen.png";
    public static readonly string ActiveIconPath = "resource://LanlaLor.Resources.active.png";
    public static readonly string InactiveIconPath = "resource://LanlaLor.Resources.inactive.png";
    public static readonly string PdfIconImagePath = "resource://LanlaLor.Resources.pdf-png-icon-11.jpg";
    public static readonly string DocIconImagePath = "resource://LanlaLor.Resources.word-microsoft-word-icon.png";
    public static readonly string SliderIconImagePath = "resource://LanlaLor.Resources.presentation.png";
    public static readonly string MonthlySubscriptionIconPath = "resource://LanlaLor.Resources.Icon_4all_subscription_monthly-subscription.svg";
    public static readonly string AttendanceSubscriptionIconPath = "resource://LanlaLor.Resources.Icon_4all_subscription_attendance-subscription.svg";
    public static readonly string NoImageIconBlackBackgroundPath = "resource://LanlaLor.Resources.user-profile-svgrepo-com-black.svg";
    public static readonly string NoImageIconWhiteBackgroundPath = "resource://LanlaLor.Resources.user-profile-svgrepo-com-white.svg";
    /// <summary>
    /// The payload is appended directly after data=, and the size parameter requests a 500x500
    /// image.
    /// </summary>
    public static readonly string QrCodeGeneratorApi = "https://api.qrserver.com/v1/create-qr-code/?size=500x500&data=";

    public static readonly string EncryptPassKey = "YOUR_ENCRYPT_PASS_KEY";

     /// <summary>
     /// In this verbatim string, each doubled quote becomes a single quote in the output. {0} is
     /// placed in the embed path, just before the autoplay=1 query. The iframe is positioned
     /// absolutely on all four sides with 100% width and height, so it fills the page.
     /// </summary>
     public static readonly string EducationMaterialHtmlForVideo = @"
                    <!DOCTYPE html>
                    <html>
                    <body>
                    <iframe 
                        src=""https://www.youtube.com/embed/{0}?autoplay=1""
                        frameborder=""0""
                        gesture=""media""
                        allow=""encrypted-media""
                        allowfullscreen
                        style=""border: 0; position:absolute; top:0; left:0; right:0; bottom:0; width:100%; height:100%""
                    />
                    </body>
                    </html>";

    /// <summary>
    /// {0} is the stream address, and its type is application/x-mpegURL, which the hls script
    /// loaded in the head plays. The data-setup value is written {{}} because composite formatting
    /// turns doubled braces into literal braces. If it were written as single braces, string.Format
    /// would throw a FormatException.
    /// </summary>
    public static readonly string HomeworkVideoFromHtml = @"
                    <html>
                    <head>
                    <meta charset=utf-8 />
 



                    <link href='https://unpkg.com/video.js/dist/video-js.css' rel='stylesheet'>
    
                    <script src='https://unpkg.com/video.js/dist/video.js'></script>
     
                    <script src='https://unpkg.com/videojs-contrib-hls/dist/videojs-contrib-hls.js'></script>
      

                    </head>
                    <body>
      

                    <video id='my_video_1' class='video-js vjs-default-skin' controls preload='auto' width='800' height='600' 
                data-setup='{{}}'>
                    <source src='{0}' type='application/x-mpegURL'>
                    </video>
  
                    <script>
                    </script>
  
                    </body>
                    </html>";



    /// <summary>
    /// Unlike the constants above, this is a mutable static that starts as Junior. It is separate
    /// from schoolTypeApiEnum and uses a different enum.
    /// </summary>
    public static SchoolTypeEnum SchoolTypeValue = SchoolTypeEnum.Junior;
}

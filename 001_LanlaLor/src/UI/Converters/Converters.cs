/*
 * Supplies a static set of Xamarin.Forms value converters that XAML bindings use to turn data
 * objects (children, schools, homework, lessons, events, subscriptions, store items, education
 * materials, test results) into display text, colors, icons, sizes and visibility flags. Every
 * converter field is built once by ConverterFactory.Make, which takes a single-argument lambda, or
 * by MakeWithParam, whose lambda also receives the binding's ConverterParameter. The fields are
 * static readonly, so all bindings share one instance of each. GetCulture, SubscriptionName and
 * IsHomeworkOverdue are shared by several converters and can also be called directly. Text comes
 * from Tx.T localization keys, and money and dates are formatted with
 * App.CurrentApp.CurrentCulture or with a culture picked per currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Meeting;
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.DAL.DataServices.Remote;
using LanlaLor.DAL.DataServices.Remote.Interfaces;
using LanlaLor.DAL.Enums;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Converters.ConverterObject;
using LanlaLor.UI.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace LanlaLor.UI.Converters
{
    /// <summary>
    /// Static fields are initialized in declaration order, so a converter that uses another field
    /// must do it inside its lambda, which runs only at conversion time, as MeetingHeightConverter
    /// does, and not in its own initializer.
    /// </summary>
    public static class Converters
    {
        public static readonly IValueConverter BoolInverter = ConverterFactory.Make<bool>(
            (e) => (!e));

        /// <summary>
        /// The two names are joined with one space, and no part is skipped, so a missing first name
        /// leaves a leading space.
        /// </summary>
        public static readonly IValueConverter ChildFullNameConverter = ConverterFactory.Make<ChildObject>(
            (value) => (value.FirstName + " " + value.LastName));

        public static readonly IValueConverter ClientFullNameConverter = ConverterFactory.Make<UserObject>(
            (value) => (value.FirstName + " " + value.LastName));

        /// <summary>
        /// True only for two or more children, so a single child gives false and the picker stays
        /// hidden.
        /// </summary>
        public static readonly IValueConverter ChildCountShowPicker = ConverterFactory.Make<ICollection>(
            (value) => (value.Count > 1));

        /// <summary>
        /// A null Name becomes an empty string, so the label gets text instead of null.
        /// </summary>
        public static readonly IValueConverter CityNameConverter = ConverterFactory.Make<CityObject>(
            (value) => (value.Name ?? ""));

        public static readonly IValueConverter SchoolNameConverter = ConverterFactory.Make<SchoolObject>(
            (value) => (value.Name ?? ""));

        /// <summary>
        /// The ConverterParameter must parse as a bool ("True" or "False"; bool.TryParse ignores
        /// case) and is passed as notFileConcern. Any value that is not a HomeworkObject, or a
        /// parameter that does not parse, gives false.
        /// </summary>
        public static readonly IValueConverter IsOverdueConverter = ConverterFactory.MakeWithParam(
            (value, param) =>
            {
                if ((value as HomeworkObject) != null && bool.TryParse(param.ToString(), out bool rev))
                    return Converters.IsHomeworkOverdue((HomeworkObject)value, rev);
                return false;
            });

        public static readonly IValueConverter ToTitleCaseConverter = ConverterFactory.MakeWithParam(
            (value, param) =>
            {
                // The parameter is a composite format string such as "{0:dddd}". The value is
                // formatted in the app culture and then only its first character is uppercased, so
                // "monday" becomes "Monday". Without a string parameter, the value passes through
                // unchanged.
                if (param is string)
                {
                    var res = string.Format(App.CurrentApp.CurrentCulture, (string)param, value);
                    return Char.ToUpper(res[0]) + res.Substring(1);
                }
                return value;
            });

        public static readonly IValueConverter HomeworkToOrNotDoText = ConverterFactory.MakeWithParam(
            (value, param) =>
            {
                // The parameter holds two localization keys separated by a comma. True picks the
                // key before the first comma and false the key after it, so "Done,NotDone" with
                // true gives Tx.T("Done"). A non-bool value or a missing parameter gives null.
                var attr = param as string;
                if (!(value is bool) || attr == null)
                    return null;
                var i = attr.IndexOf(',');
                return (bool)value
                        ? Tx.T(attr.Substring(0, i))
                        : Tx.T(attr.Substring(i + 1));
            });

        public static readonly IValueConverter HomeworkBackgroundColorConverter = ConverterFactory.Make<bool>(value =>
        {
                // False gives a fixed hex color string and true gives the shared white from
                // MainStyle.
                if (!value)
                {
                   return "#f9ff54";
                }
                else
                {
                   return MainStyle.WhiteColor;
                }
        });

        /// <summary>
        /// Despite its name, this returns true when the string has visible content. It is the
        /// negation of String.IsNullOrWhiteSpace.
        /// </summary>
        public static readonly IValueConverter IsNullOrWhiteSpace = ConverterFactory.Make<String>(
            (value) => (!String.IsNullOrWhiteSpace(value)));

        /// <summary>
        /// Picks one of two icon-font glyphs, depending on whether the password is currently shown.
        /// </summary>
        public static readonly IValueConverter EyePassIcon = ConverterFactory.Make<bool>(
            (isPassShown) => (isPassShown ? "\uF06E" : "\uF070"));

        public static readonly IValueConverter BoolLocalizationConverter = ConverterFactory.Make<bool>(
            (value) => (value ? Tx.T("Dialogs_Yes") : Tx.T("Dialogs_No")));


        /// <summary>
        /// Maps a currency to the culture whose "C" format supplies the symbol, separators and
        /// decimals. Neutral names go through CreateSpecificCulture, so "en" becomes en-US and
        /// 1234.5 formats as $1,234.50. Any currency not listed falls back to "ru".
        /// </summary>
        public static CultureInfo GetCulture(Currency currency)
        {
            switch (currency)
            {
                case Currency.UZS:
                    return CultureInfo.CreateSpecificCulture("uz");
                case Currency.USD:
                    return CultureInfo.CreateSpecificCulture("en");
                case Currency.KZT:
                    return CultureInfo.CreateSpecificCulture("kk");
                case Currency.BYN:
                    return CultureInfo.CreateSpecificCulture("be");
                case Currency.IDR:
                    return CultureInfo.CreateSpecificCulture("id");
                case Currency.KGS:
                    return CultureInfo.CreateSpecificCulture("ky");
                case Currency.SGD:
                    return new CultureInfo("en-sg");
                case Currency.UAH:
                    return CultureInfo.CreateSpecificCulture("uk");
                case Currency.MDL:
                    return new CultureInfo("ro-MD");
                case Currency.AMD:
                    return new CultureInfo("hy-Am");
                case Currency.INR:
                    return new CultureInfo("hi-IN");
                case Currency.EGP:
                    return new CultureInfo("ar-EG");
                case Currency.AZN:
                    return CultureInfo.CreateSpecificCulture("az");
                case Currency.MYR:
                    return new CultureInfo("ms-MY");
                case Currency.BND:
                    return new CultureInfo("ms-BN");
                default:
                    return CultureInfo.CreateSpecificCulture("ru");
            }
        }

        /// <summary>
        /// An extension method that maps three subscription types to localized labels; any other
        /// type gives an empty string. SubscriptionNameConverter reuses it.
        /// </summary>
        public static string SubscriptionName(this SubscriptionType type)
        {
            switch (type)
            {
                case SubscriptionType.Monthly:
                    return Tx.T("Commn_Abonements_Types_ByPeriod");
                case SubscriptionType.Attendance:
                    return Tx.T("Commn_Abonements_Types_OnLesson");
                case SubscriptionType.Month:
                    return Tx.T("Commn_Abonements_Types_Month");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Asks both button-visibility converters about the same lesson and sizes the card from the
        /// answers: both buttons give 270+90=360, one button gives 300, and no button gives 260.
        /// Both converters return bool, which the casts rely on.
        /// </summary>
        public static readonly IValueConverter MeetingHeightConverter = ConverterFactory.Make<LessonObject>(value =>
        {
            var button1 = MeetingSignUpButtonVisible.Convert(value, typeof(LessonObject), null, CultureInfo.CurrentCulture);
            var button2 = MeetingBuyTicketButtonVisible.Convert(value, typeof(LessonObject), null, CultureInfo.CurrentCulture);
            if ((bool)button2 && (bool)button1)
                return 270 + 90;
            if ((bool)button2 || (bool)button1)
                return 270 + 30;
            return 260;
        });

        /// <summary>
        /// The value is untyped so that one converter serves both LessonObject and EventObject. It
        /// is true only when signing up is allowed and the user has not signed up yet; any other
        /// type gives false.
        /// </summary>
        public static readonly IValueConverter MeetingSignUpButtonVisible = ConverterFactory.Make(value =>
        {
            if (value is LessonObject && ((LessonObject)value).CanSignedUp && !((LessonObject)value).SignedUp)
            {
                return true;
            }
            if (value is EventObject && ((EventObject)value).CanSignUp && !((EventObject)value).IsSignedUp)
            {
                return true;
            }
            return false;
        });

        /// <summary>
        /// The first category row takes 80 and each further row takes 50, so 3 categories give
        /// 2*50+80 = 180.
        /// </summary>
        public static readonly IValueConverter MeetingTicketСategoryHeightConverter = ConverterFactory.Make<ICollection>(value => (value.Count - 1) * 50 + 80);

        /// <summary>
        /// Follows the same pattern as the sign-up button: true when buying is allowed and the item
        /// is not paid yet, for either a lesson or an event.
        /// </summary>
        public static readonly IValueConverter MeetingBuyTicketButtonVisible = ConverterFactory.Make(value =>
        {
            if (value is LessonObject && ((LessonObject)value).СanBuy && !((LessonObject)value).IsPaid)
            {
                return true;
            }
            if (value is EventObject && ((EventObject)value).CanBuy && !((EventObject)value).IsPaid)
            {
                return true;
            }
            return false;
        });

        public static readonly IValueConverter EducationMaterialEmptyText = ConverterFactory.Make<SlideObject>(
            (value) => (!String.IsNullOrWhiteSpace(value.Text)));

        /// <summary>
        /// Like ToTitleCaseConverter, but it does not capitalize: a string parameter is used as a
        /// format in the app culture, and without one the value is returned as is.
        /// </summary>
        public static readonly IValueConverter PersonalPageDateLocalizeConverter = ConverterFactory.MakeWithParam(
            (value, param) =>
            {
                var attr = param as string;
                if (attr != null)
                {
                    return string.Format(App.CurrentApp.CurrentCulture, attr, value);
                }
                return value;
            });
        
        /// <summary>
        /// Turns a fraction into a percentage for display, so 0.05 becomes 5.
        /// </summary>
        public static readonly IValueConverter CalculateSubscriptionCommissionPercent = ConverterFactory.Make<double>(
            (value) => (value * 100));

        /// <summary>
        /// The order of checks matters. The Slider type wins first, then the extension is tested
        /// for "pdf" and then for "doc". Contains is ordinal and case-sensitive, and it matches
        /// substrings, so "docx" also gets the doc icon. Anything else falls back to the material's
        /// own IconUrl.
        /// </summary>
        public static readonly IValueConverter EducationMaterialIconConverter = ConverterFactory.Make<EducationMaterialObject>(
            (value) =>
            {
                if (value.Type == EducationMaterialType.Slider)
                    return Consts.SliderIconImagePath;
                if (value.Extension != null)
                {
                    if(value.Extension.Contains("pdf"))
                        return Consts.PdfIconImagePath;
                    if (value.Extension.Contains("doc"))
                        return Consts.DocIconImagePath;
                }
                return value.IconUrl;
            });

        /// <summary>
        /// Each file row takes 50, so 4 files give 200.
        /// </summary>
        public static readonly IValueConverter FilesListViewHeightConverter = ConverterFactory.Make<ICollection>(
            (value) => (value.Count * 50));

        /// <summary>
        /// The localized format gets the lesson count as {0} and the day count as {1}.
        /// </summary>
        public static readonly IValueConverter LessonDescriptionConverter = ConverterFactory.Make<SubscriptionPriceObject>(value =>string.Format(Tx.T("Pages_NewSubscription_LessonsPerDays"), value.Lessons, value.Days));

        public static readonly IValueConverter TestResultDescription1 = ConverterFactory.Make<TestAttemptResultObject>(value => string.Format(Tx.T("Pages_TestResultDescription1"), value.RightAnswers, value.TotalQuestions));

        /// <summary>
        /// RightAnswers is cast to double before the division, so 7 of 10 gives 70 and not integer
        /// 0.
        /// </summary>
        public static readonly IValueConverter TestResultDescription2 = ConverterFactory.Make<TestAttemptResultObject>(value => string.Format(Tx.T("Pages_TestResultDescription2"), (double) value.RightAnswers / value.TotalQuestions * 100));

        /// <summary>
        /// The good text appears only when every question was answered right.
        /// </summary>
        public static readonly IValueConverter TestResultDescription3 = ConverterFactory.Make<TestAttemptResultObject>(value => value.TotalQuestions != value.RightAnswers ? Tx.T("Pages_TestResultDescriptionBad") : Tx.T("Pages_TestResultDescriptionGood"));

        public static readonly IValueConverter CheckSubscriptionGroupCountConverter = ConverterFactory.Make<ICollection>(value => (value.Count == 0));

        public static readonly IValueConverter CheckArrayHasItem = ConverterFactory.Make<ICollection>(value => (value.Count > 0));
        
        /// <summary>
        /// This converter and the next one choose one layout per platform: iOS gets the horizontal
        /// scroll view, Android gets the collection view, and both need at least one item.
        /// </summary>
        public static readonly IValueConverter NewsDetailCollectionViewConverter = ConverterFactory.Make<ICollection>(value => (Device.RuntimePlatform != Device.iOS && value.Count > 0));

        public static readonly IValueConverter NewsDetailHorScrollViewConverter = ConverterFactory.Make<ICollection>(value => (Device.RuntimePlatform != Device.Android && value.Count > 0));

        public static readonly IValueConverter CheckArrayHasNotItem = ConverterFactory.Make<ICollection>(value => (value.Count == 0));

        public static readonly IValueConverter SliderCountMore0 = ConverterFactory.Make<int>(value => (value > 0));

        public static readonly IValueConverter SliderCountEqual0 = ConverterFactory.Make<int>(value => (value == 0));

        public static readonly IValueConverter CollectionMoreThan2 = ConverterFactory.Make<ICollection>(value => (value.Count > 2));

        /// <summary>
        /// True picks the ".BN" variant of the menu key and false picks the plain one.
        /// </summary>
        public static readonly IValueConverter CoachesOrTeachers = ConverterFactory.Make<bool>(isTeachers => (isTeachers ? Tx.T("Pages_MasterPage_Menu_Coach.BN") : Tx.T("Pages_MasterPage_Menu_Coach")));

        /// <summary>
        /// A null label gives null, so no brush is set. Each listed type gets a fixed hex brush,
        /// and any other enum value gets a SolidColorBrush with no color assigned.
        /// </summary>
        public static readonly IValueConverter ScheduleLabelColor = ConverterFactory.Make<LabelTypeEnum?>(labelType =>
        {
            if (labelType == null)
            {
                return null;
            }
            switch (labelType)
            {
                case LabelTypeEnum.None:
                    return new SolidColorBrush(Color.FromHex("#bbbbbb"));
                case LabelTypeEnum.SkipValidReason:
                    return new SolidColorBrush(Color.FromHex("#ffc107"));
                case LabelTypeEnum.SkipInvalidReason:
                    return new SolidColorBrush(Color.FromHex("#EA6759"));
                case LabelTypeEnum.Confirm:
                    return new SolidColorBrush(Color.FromHex("#01A28A"));
                case LabelTypeEnum.SkipNotIndividualDay:
                    return new SolidColorBrush(Color.FromHex("#708090"));
                default:
                    return new SolidColorBrush();
            }
        });

        /// <summary>
        /// Visible for any non-null LabelType, including None, which ScheduleLabelColor still gives
        /// a brush.
        /// </summary>
        public static readonly IValueConverter IsLessonLabelVisible = ConverterFactory.Make<LessonObject>(lesson => lesson.LabelType != null);

        public static readonly IValueConverter SheduleConspectPopupTitle =
            ConverterFactory.Make<bool>(isLesson => (isLesson ? Tx.T("Pages_Schedule_Conspect_Popup_Lesson_Info") : Tx.T("Pages_Schedule_Conspect_Popup_Event_Info")));

        /// <summary>
        /// Homework counts as complete when no answer file is required, or when the client has
        /// uploaded at least one file.
        /// </summary>
        public static readonly IValueConverter HomeworkIsCompletedConverter = ConverterFactory.Make<HomeworkObject>(
            (value) => (!value.IsRequiredAnswerFile || value.UploadedByClientFilesFullInfo.Any() ? (true) : (false)));

        /// <summary>
        /// Joins the items with ", ", so {"a","b"} gives "a, b" and an empty collection gives "".
        /// </summary>
        public static readonly IValueConverter ListToStringConverter =
            ConverterFactory.Make<ICollection<String>>(value => String.Join(", ", value));

        public static readonly IValueConverter StorePriceDiscountVisible =
            ConverterFactory.Make<object>(value =>
            {
                // Both store item types carry the same pair of prices. Null propagation makes the
                // sums null for any other value type, and the two nulls compare equal, so the
                // result is false. If only one price is null, the sums differ and the result is
                // true. A price of 900 against 1000 gives true.
                MoneyObject priceObject = null, priceWithoutDiscountObject = null;
                if (value is StoreItemObject)
                {
                    priceObject = ((StoreItemObject)value).Price;
                    priceWithoutDiscountObject = ((StoreItemObject)value).PriceWithoutDiscount;
                }
                if (value is StoreItemDetailObject)
                {
                    priceObject = ((StoreItemDetailObject)value).Price;
                    priceWithoutDiscountObject = ((StoreItemDetailObject)value).PriceWithoutDiscount;
                }

                if (priceObject?.Sum != priceWithoutDiscountObject?.Sum)
                    return true;

                return false;
            });

        /// <summary>
        /// Used only with the detail object, and it reads both prices without null checks, so both
        /// must be set. Equal sums give black; a discount gives red.
        /// </summary>
        public static readonly IValueConverter StorePriceColor = ConverterFactory.Make<StoreItemDetailObject>(value => 
            value.Price.Sum == value.PriceWithoutDiscount.Sum ? 
                MainStyle.BlackColor : Color.Red);

        public static readonly IValueConverter StorePriceTextFormatted = ConverterFactory.Make<object>(value =>
        {
            // This is the same comparison as StorePriceDiscountVisible, but it gives a text
            // decoration. Keep the two identical so the strikethrough and the discount display
            // switch together.
            MoneyObject priceObject = null, priceWithoutDiscountObject = null;
            if (value is StoreItemObject)
            {
                priceObject = ((StoreItemObject)value).Price;
                priceWithoutDiscountObject = ((StoreItemObject)value).PriceWithoutDiscount;
            }
            if (value is StoreItemDetailObject)
            {
                priceObject = ((StoreItemDetailObject)value).Price;
                priceWithoutDiscountObject = ((StoreItemDetailObject)value).PriceWithoutDiscount;
            }

            if (priceObject?.Sum != priceWithoutDiscountObject?.Sum)
                return TextDecorations.Strikethrough;

            return TextDecorations.None;
        });

        /// <summary>
        /// A null MoneyObject gives null. Otherwise Sum is formatted with "C" in the culture for
        /// its currency, so the symbol and separators follow the currency and not the app language.
        /// </summary>
        public static readonly IValueConverter SumAsStringConverter = ConverterFactory.Make<MoneyObject>(value =>
        {
            if (value == null)
                return null;

            var culture = GetCulture(value.Currency);
            if (culture == null)
                return null;

            return value.Sum.ToString("C", culture);
        });

        /// <summary>
        /// "MMMM" gives the full month name in the app culture.
        /// </summary>
        public static readonly IValueConverter ScheduleMonthConverter = ConverterFactory.Make<DateTime>(value => (value.ToString("MMMM", App.CurrentApp.CurrentCulture)));

        /// <summary>
        /// The icon shows only when a slider test is available and has not been passed yet.
        /// </summary>
        public static readonly IValueConverter NoReadIconVisible = ConverterFactory.Make<EducationMaterialObject>(value => (value.IsSliderTestPassed || !value.IsSliderTestAvailable) ? false : true);

        /// <summary>
        /// The read button needs an unread material that also has a PublishingId.
        /// </summary>
        public static readonly IValueConverter IsMaterialReadButtonVisible = ConverterFactory.Make<EducationMaterialObject>(value => (!value.IsRead && value.PublishingId != null));

        public static readonly IValueConverter SubscriptionSumAsStringConverter = ConverterFactory.Make(value =>
        {
            if (value == null)
                return null;
            // The value is first treated as a SubscriptionObject. If anything in that block
            // throws, it is retried as a SubscriptionPriceObject, so either type is accepted and
            // both read Price.Currency and Price.Sum.
            try
            {
                var subscription = (SubscriptionObject)value;
                var culture = GetCulture(subscription.Price.Currency);
                if (culture == null)
                    return null;
                return subscription.Price.Sum.ToString("C", culture);
            }
            catch
            {
                var subscription = (SubscriptionPriceObject)value;
                var culture = GetCulture(subscription.Price.Currency);
                if (culture == null)
                    return null;
                return subscription.Price.Sum.ToString("C", culture);
            }
        });

        /// <summary>
        /// The bound value is ignored, and the ConverterParameter itself is the localization key.
        /// </summary>
        public static readonly IValueConverter LocalizeConverter = ConverterFactory.MakeWithParam((value, param) => (Tx.T(param.ToString())));

        #region NoItemConverters

        public static readonly IValueConverter CheckHasImageConverter = ConverterFactory.MakeWithParam((value, param) =>
        {
            // The item's own PhotoPath wins. Otherwise the parameter "White" or "Black" picks the
            // placeholder made for that background. Any other parameter, or a value that is not an
            // ImageAbstract, gives null.
            if (value is ImageAbstract image)
            {
                if (!string.IsNullOrWhiteSpace(image.PhotoPath))
                    return image.PhotoPath;
                if (param.ToString() == "White")
                    return Consts.NoImageIconWhiteBackgroundPath;
                if (param.ToString() == "Black")
                    return Consts.NoImageIconBlackBackgroundPath;
            }
            return null;
        });

        #endregion

        /// <summary>
        /// The description key is chosen per subscription type; types not listed give an empty
        /// string.
        /// </summary>
        public static readonly IValueConverter SubscriptionDescriptionConverter =
            ConverterFactory.Make<SubscriptionPriceObject>(value =>
            {
                switch (value.SubscriptionType)
                {
                    case SubscriptionType.Monthly:
                        return Tx.T("Commn_Abon_Desc_ByPeriod");
                    case SubscriptionType.Attendance:
                        return Tx.T("Commn_Abon_Desc_OnLesson");
                    case SubscriptionType.Month:
                        return Tx.T("Commn_Abon_Desc_Mounth");
                    default:
                        return "";
                }
            });

        public static readonly IValueConverter SubscriptionNameConverter = ConverterFactory.Make<SubscriptionObject>(
            (value) => (SubscriptionName(value.Type)));

        public static readonly IValueConverter SubscriptionTimePeriodAsStringConverter =
            ConverterFactory.Make((value) =>
            {
                if (value == null)
                    return null;
                // For Attendance, used-up lessons are checked before expiry, so a subscription
                // that is both used up and expired shows the end-of-lessons text. For "en" the
                // noun is a fixed English word. Otherwise the count and three comma-separated noun
                // forms go to DeclensionConverter.ConvertToString, with a null LeftLessons passed
                // as 0. Other types count days instead, and 0 days shows the end-time text.
                var converter = new DeclensionConverter();
                var subscription = (SubscriptionObject) value;
                if (subscription.Type == SubscriptionType.Attendance)
                {
                    if (subscription.LeftLessons == 0)
                    {
                        return Tx.T("Pages_Subscription_EndLessons");
                    }
                    if (subscription.IsExpired)
                    {
                        return Tx.T("Pages_Subscription_EndTime");
                    }
                    if (SettingsService.CurrentLanguage.ToLower() == "en")
                        return
                            $"{Tx.T("Pages_Subscription_Left")} {subscription.LeftLessons} {"lessons"} {Tx.T("Pages_Subscription_Until")} {subscription.EndDateTime?.ToShortDateString()}";
                    return
                        $"{Tx.T("Pages_Subscription_Left")} {subscription.LeftLessons} {converter.ConvertToString(subscription.LeftLessons ?? 0, "занятие,занятия,занятий")}" +
                        $" {Tx.T("Pages_Subscription_Until")} {subscription.EndDateTime?.ToShortDateString()}";
                }
                else
                {
                    if (subscription.LeftDays == 0)
                    {
                        return Tx.T("Pages_Subscription_EndTime");
                    }
                    if (SettingsService.CurrentLanguage == "en")
                        return $"{Tx.T("Pages_Subscription_Left")} {subscription.LeftDays} {"Days"} {Tx.T("Pages_Subscription_Until")} {subscription.EndDateTime?.ToShortDateString()}";
                    return
                        $"{Tx.T("Pages_Subscription_Left")} {subscription.LeftDays} {converter.ConvertToString(subscription.LeftDays, "день,дня,дней")}" +
                        $" {Tx.T("Pages_Subscription_Until")} {subscription.EndDateTime?.ToShortDateString()}";
                }
            });

        /// <summary>
        /// Repeats the checks of SubscriptionTimePeriodAsStringConverter, so the color stays in
        /// step with that text. Every "ended" branch gives the expired color.
        /// </summary>
        public static readonly IValueConverter SubscriptionTimePeriodColorConverter =
            ConverterFactory.Make<SubscriptionObject>(value =>
            {
                if (value.Type == SubscriptionType.Attendance)
                {
                    if (value.LeftLessons == 0)
                    {
                        return MainStyle.SubscriptionExpiredColor;
                    }
                    if (value.IsExpired)
                    {
                        return MainStyle.SubscriptionExpiredColor;
                    }
                    return MainStyle.SubscriptionActiveColor;
                }
                if (value.LeftDays == 0)
                {
                    return MainStyle.SubscriptionExpiredColor;
                }
                return MainStyle.SubscriptionActiveColor;
            });

        /// <summary>
        /// For Attendance, the used count is LessonsCount minus LeftLessons, so 10 and 3 show 7 of
        /// 10, followed by a new line and the active period. Other types show only the period, with
        /// short dates in the current culture.
        /// </summary>
        public static readonly IValueConverter SubscriptionValidTillConverter = ConverterFactory.Make<SubscriptionObject>(
            (value) => (value.Type == SubscriptionType.Attendance
                            ? $" {Tx.T("Pages_Subscription_LessonsUsed")} {value.LessonsCount - value.LeftLessons} {Tx.T("Pages_Subscription_Of")} {value.LessonsCount}{Environment.NewLine} {Tx.T("Pages_Subscription_IsActing")} {value.StartDateTime:d} - {value.EndDateTime:d}"
                            : $"{Tx.T("Pages_Subscription_IsActing")} {value.StartDateTime:d} - {value.EndDateTime:d}"));

        /// <summary>
        /// Month and Monthly share one icon, Attendance has its own, and other types give null.
        /// </summary>
        public static readonly IValueConverter SubscriptionImageConverter = ConverterFactory.Make<SubscriptionObject>(value =>
        {
            switch (value.Type)
            {
                case SubscriptionType.Month:
                case SubscriptionType.Monthly:
                    return Consts.MonthlySubscriptionIconPath;
                case SubscriptionType.Attendance:
                    return Consts.AttendanceSubscriptionIconPath;
                default:
                    return null;
            }
        });
        
        /// <summary>
        /// Frozen takes precedence over active, so a frozen subscription shows the frozen icon even
        /// when IsActive is true.
        /// </summary>
        public static readonly IValueConverter SubscriptionIconConverter = ConverterFactory.Make<SubscriptionObject>(value => (value.IsFrozen ? 
            Consts.FrozenIconPath : (value.IsActive ? Consts.ActiveIconPath : Consts.InactiveIconPath)));

        /// <summary>
        /// A signed-up lesson gets one color. Without sign-up, a lesson whose DateTime has already
        /// passed gets a second color and an upcoming one a third.
        /// </summary>
        public static readonly IValueConverter EventColorConverter = ConverterFactory.Make<LessonObject>(value =>
            (!value.SignedUp ? (DateTime.Now > value.DateTime ? "#FF0000" : "#ffc500") : "#00FF00"));

        /// <summary>
        /// The school requisites block shows when at least one of the five fields has visible text.
        /// </summary>
        public static readonly IValueConverter SchoolInfoVisible = ConverterFactory.Make<SchoolObject>(
            (value) =>
            (!String.IsNullOrWhiteSpace(value.Inn) || !String.IsNullOrWhiteSpace(value.Ogrn) || !String.IsNullOrWhiteSpace(value.FactAddress) ||
             !String.IsNullOrWhiteSpace(value.PostAddress) || !String.IsNullOrWhiteSpace(value.LegalEntity) ? (true) : (false)));

        /// <summary>
        /// The text counterpart of SubscriptionIconConverter, with the same frozen-then-active
        /// precedence.
        /// </summary>
        public static readonly IValueConverter SubscriptionIconTextConverter = ConverterFactory.Make<SubscriptionObject>(value =>
                value.IsFrozen ? Tx.T("Pages_Subscription_Frozen") : (value.IsActive ? Tx.T("Pages_Subscription_ActiveToday") : Tx.T("Pages_Subscription_InactiveToday")));

        /// <summary>
        /// Puts the Consts.FixEncodingForIos prefix in front of the HTML before it is displayed.
        /// </summary>
        public static readonly IValueConverter LessonSchemeHtmlFixForIos = ConverterFactory.Make<string>(
            (value) => (Consts.FixEncodingForIos + value));

        public static readonly IValueConverter StringListToStringConverter = ConverterFactory.Make<ICollection>(
            (value) =>
            {
                if (value.Count == 0)
                    return "-";
                // Every item is appended with a trailing ", ", and the last two characters are
                // then cut off, so ["a","b"] gives "a, b". An empty collection returns "-" early.
                var sb = new StringBuilder();
                foreach (var item in value)
                {
                    sb.Append(item + ", ");
                }
                return sb.ToString().Substring(0, sb.Length - 2);
            });

        /// <summary>
        /// String.Format inserts the value into the placeholders of the Consts HTML template.
        /// </summary>
        public static readonly IValueConverter HtmlFormatForVideoCode =
            ConverterFactory.Make<String>(value => (String.Format(Consts.EducationMaterialHtmlForVideo, value)));

        public static bool IsHomeworkOverdue(HomeworkObject homework, bool notFileConcern)
        {
            // An unset or default EndDate never counts as overdue. Otherwise one day of grace
            // applies: with an EndDate of the 10th at 18:00, the homework is not overdue on the
            // 11th at 17:00 but is at 19:00. DateTime.Now is converted implicitly to a
            // DateTimeOffset with the local offset for the comparison.
            var res = homework.EndDate != null && homework.EndDate != default(DateTimeOffset) && DateTime.Now.AddDays(-1) > homework.EndDate;
            // When notFileConcern is true the result is inverted, so a single method feeds both "overdue"
            // and "not overdue" bindings.
            return notFileConcern ? !res : res;
        }
    }
}

/*
 * Declares the shared visual values of MainStyle as static properties: an image entry, colors, hex
 * strings and background gradient values. Most have private setters, so only MainStyle's own code
 * can assign them, while one group has public setters and can be changed by any code. Several
 * colors also exist as a separate hex string for places that take text. Until assigned, Color
 * properties hold default(Color) and string properties hold null.
 */
using System;
using Xamarin.Forms;

namespace LanlaLor.UI.Styles
{
    public static partial class MainStyle
    {
        #region Images

        public static string FilterWhite { get; private set; }

        #endregion

        #region Colors




        /// <summary>
        /// The base and hover shades of the red primary color are separate properties, so updating
        /// one leaves the other unchanged.
        /// </summary>
        public static Color ColorPrimaryRed { get; private set; }
        public static Color ColorPrimaryRedHover { get; private set; }

        public static Color ColorSecondary { get; private set; }


        public static Color ColorTertiary { get; private set; }

        public static Color EditorBorderColorFocused { get; private set; }





        public static Color DarkGrey { get; private set; }

        public static Color RouteLineColor { get; private set; }

        public static Color RadSliderRangeTrackColor { get; private set; }

        #endregion

        #region Colors Hex String





        /// <summary>
        /// Hex string form of the red primary color; it is a separate property from
        /// ColorPrimaryRed, so the two stay in step only if both are assigned together.
        /// </summary>
        public static string ColorPrimaryRedHex { get; private set; }


        public static string ColorSecondaryHex { get; private set; }

        public static string ColorDividerHex { get; private set; }

        public static string ColorTextSecondaryHex { get; private set; }

        public static Color ColorTertiaryBlue { get; private set; }

        

        public static string EditorHoldHintColorHex { get; private set; }


        public static Color EditorTextColor { get; private set; }

        public static Color EditorTextDisabledColor { get; private set; }

        public static Color EditorTextColorPlaceholder { get; private set; }

        public static Color ColorPlaceholder { get; private set; }

        public static Color EditorColorPrimary { get; private set; }


        public static Color WhiteColor2 { get; private set; }

        public static Color White2Color { get; private set; }

        public static Color ColorSuccess { get; private set; }

        public static Color ColorError { get; private set; }

        public static Color ColorPrimaryColorLight { get; private set; }

        public static Color ColorPrimaryColorHover { get; private set; }

        public static Color ColorPrimaryColorActive { get; private set; }


        public static Color DarkGreyColor { get; private set; }

        public static Color ColorTextSecondary { get; private set; }

        public static Color LoadingColor { get; private set; }



        /// <summary>
        /// From here to TransparentHex the setters are public, so any code can replace these values
        /// at runtime, unlike the private-set properties around them.
        /// </summary>
        public static Color UserEntryColor { get; set; }


        public static Color ButtonBackgroundColor { get; set; }

        public static Color ButtonDisabledBackgroundColor { get; set; }


        public static Color HintColor { get; set; }

        public static Color EntryAreaFrameBackgroundColor { get; set; }


        public static Color EntryTextColor { get; set; }
        public static Color TextSecondaryColor { get; set; }

        public static Color EntrySelectionTextColor { get; set; }


        public static string TransparentHex { get; set; }

        /// <summary>
        /// A readonly field rather than a property: it is fixed at None when MainStyle is
        /// initialised and cannot be reassigned.
        /// </summary>
        public static readonly TextTransform TextTransform = TextTransform.None;


        #endregion

        #region Background colors

        /// <summary>
        /// Each gradient end is stored twice, as a hex string and as a Color, and both forms must
        /// be assigned for code using either one to agree.
        /// </summary>
        public static string GradientStartBackgroundColorHex { get; private set; }
        public static Color GradientStartBackgroundColor { get; private set; }
        public static string GradientEndBackgroundColorHex { get; private set; }
        public static Color GradientEndBackgroundColor { get; private set; }

        public static string BackgroundColorHex { get; private set; }


        public static Color NavBarBackgroundColor { get; private set; }

        public static Color RadSliderRangeTrackColorError { get; private set; }

        public static Color EntryFrameColor { get; private set; }

        public static Color DashboardCardRed { get; private set; }
        public static Color DashboardCardGreen { get; private set; }
        public static Color ColorGrey { get; private set; }
        public static Color DashboardCardRedLight { get; private set; }
        public static Color DashboardCardGreenLight { get; private set; }
        public static Color DashboardCardBlue { get; private set; }

        #endregion
    }
}

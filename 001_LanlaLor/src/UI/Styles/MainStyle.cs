/*
 * Shared colour palette for the UI, exposed as static readonly Xamarin.Forms Color values parsed
 * from hex strings once when the class is first used. A few of the colours are also published as
 * raw hex strings for callers that need text rather than a Color.
 */
using Xamarin.Forms;

namespace LanlaLor.UI.Styles
{
    public static partial class MainStyle
    {
        public static readonly Color BackgroundColor = Color.FromHex("#F1F1F1");
        public static readonly Color WhiteColor = Color.FromHex("#FFFFFF");
        public static readonly Color BlackColor = Color.FromHex("#343434");
        public static readonly Color LinkColor = Color.FromHex("#4A90E2");

        public static readonly Color EditorBorderColor = Color.FromHex("#e6e6e6");

        public static readonly Color SubscriptionActiveColor = Color.FromHex("#008000");
        public static readonly Color SubscriptionExpiredColor = Color.FromHex("#ffa500");

        /// <summary>
        /// These strings repeat the hex literals of WhiteColor and BlackColor instead of being
        /// derived from them, so a palette change must edit both the Color and its string.
        /// </summary>
        public static readonly string WhiteColorHex = "#FFFFFF";
        public static readonly string BlackColorHex = "#343434";
        public static readonly Color ColorAccent = Color.FromHex("#ffc500");
        public static readonly Color ColorPrimary = Color.FromHex("#084483");
        public static readonly Color ColorPrimaryLight = Color.FromHex("#a6d1ff");
        public static readonly Color ButtonTextColor = Color.FromHex("#343434");
        /// <summary>
        /// ColorPrimaryHex and ColorAccentHex also duplicate the literals behind ColorPrimary and
        /// ColorAccent, so they must be changed together.
        /// </summary>
        public static readonly string ColorPrimaryHex = "#084483";
        public static readonly string ColorAccentHex = "#ffc500";
    }
}

/*
 * Numbers currencies from RussianRubles = 0 in declaration order, so BruneiDollar is 16, and gives
 * most of them a three-letter alias of equal value.
 */
namespace LanlaLor.DAL.Enums
{
    public enum Currency
    {
        RussianRubles = 0,
        UnitedStatesDollars,
        Tenge,
        Euros,
        IndonesianRupiah,
        BelarusianRubles,
        SingaporeDollars,
        Hryvnia,
        UzbekistanSum,
        MoldovanLe,
        ArmenianDram,
        KyrgyzSom,
        IndianRupiah,
        EgyptianPound,
        AzerbaijaniManat,
        MalaysianRinggit,
        BruneiDollar,

        // ISO code aliases of the same values, the names the app's converters use.
        UZS = UzbekistanSum,
        /// <summary>
        /// USD and UnitedStatesDollars are both 1, so parsing either name gives the same value,
        /// while ToString may return either name.
        /// </summary>
        USD = UnitedStatesDollars,
        KZT = Tenge,
        BYN = BelarusianRubles,
        IDR = IndonesianRupiah,
        KGS = KyrgyzSom,
        SGD = SingaporeDollars,
        UAH = Hryvnia,
        MDL = MoldovanLe,
        AMD = ArmenianDram,
        INR = IndianRupiah,
        EGP = EgyptianPound,
        AZN = AzerbaijaniManat,
        MYR = MalaysianRinggit,
        BND = BruneiDollar
    }
}

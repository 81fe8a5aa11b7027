namespace LanlaLor.DAL.Enums
{
    /// <summary>
    /// Only RussianRubles is given an explicit value; the rest count up from 0, so inserting a
    /// member would shift every value after it.
    /// </summary>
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
        BruneiDollar
    }
}

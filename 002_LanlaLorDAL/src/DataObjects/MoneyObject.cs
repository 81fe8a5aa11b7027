/*
 * An amount as a float Sum with a Currency, copyable through a typed Clone.
 */
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataObjects
{
    public class MoneyObject : System.ICloneable
    {
        public float Sum { get; set; }
        public Currency Currency { get; set; }

        /// <summary>
        /// Shallow copy made by MemberwiseClone.
        /// </summary>
        public MoneyObject Clone() => (MoneyObject)MemberwiseClone();

        object System.ICloneable.Clone() => Clone();
    }
}

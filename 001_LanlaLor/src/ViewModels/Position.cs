/*
 * Pairs a name given at construction with a selection flag that starts false.
 */
namespace LanlaLor.ViewModels
{
    class Position
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }

        public Position(string name)
        {
            Name = name;
        }
    }

}

// Stand-in for the Unity engine (not Unity's code): SortingGroup, which holds the sorting values of a group of renderers.
namespace UnityEngine.Rendering
{
    /// <summary>Holds the sorting order its renderers would be drawn with.</summary>
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}

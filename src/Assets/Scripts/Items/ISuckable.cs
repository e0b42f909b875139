namespace Assets.Scripts.Items
{
    /// <summary>
    /// An item a pony sucks at its mouth, such as a bottle or a pacifier.
    /// </summary>
    public interface ISuckable
    {
        void StartSuck();
        void StopSuck();
    }
}

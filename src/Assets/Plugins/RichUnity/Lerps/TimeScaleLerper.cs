namespace Assets.Plugins.RichUnity.Lerps
{
    /// <summary>
    /// A Lerper whose speed is multiplied by TimeScale (2 runs twice as fast).
    /// </summary>
    public class TimeScaleLerper : Lerper
    {
        public float TimeScale = 1;

        protected override float DeltaTime
        {
            get { return base.DeltaTime * TimeScale; }
        }
    }
}

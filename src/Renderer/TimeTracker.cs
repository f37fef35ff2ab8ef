namespace Renderer
{
    /// <summary>
    /// The time that one frame covers.
    /// </summary>
    public class TimeTracker
    {
        public TimeTracker(int elapsedMilli)
        {
            ElapsedMilli = elapsedMilli;
            FractionOfSecond = elapsedMilli / 1000.0f;
        }

        public int ElapsedMilli { get; private set; }

        public float FractionOfSecond { get; private set; }
    }
}

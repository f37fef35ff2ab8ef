namespace Screens
{
    /// <summary>
    /// A round of the current level that unlocks nothing.
    /// </summary>
    public class ChallengeScreen : RoundManager
    {
        public ChallengeScreen()
            : base(PrototypeDefense.Game1.GetCurrentLevel(), false)
        {
        }
    }
}

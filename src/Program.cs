/*
 * Creates the game, runs its loop until it exits, then disposes it.
 */
namespace PrototypeDefense
{
    public static class Program
    {
        public static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}

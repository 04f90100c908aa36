// Stand-in for the PathologicalGames (PoolManager) library: the game only names its namespace
// (`using PathologicalGames;`), so it holds one empty internal type to exist.
namespace PathologicalGames
{
    internal static class PoolManager
    {
    }
}

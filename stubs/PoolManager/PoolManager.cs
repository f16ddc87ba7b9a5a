// Stand-in for PathologicalGames.PoolManager (Path-o-logical PoolManager plug-in, not available here): the static
// registry of spawn pools by name.
namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}
}

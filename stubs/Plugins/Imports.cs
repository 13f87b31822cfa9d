// Stand-in for the namespaces DG.Tweening (DOTween) and PathologicalGames (PoolManager), only imported.
// Project files import them (`using`) and call nothing from them: each holds one empty type so the import compiles.

namespace DG.Tweening
{
    /// <summary>Empty: only for `using DG.Tweening;`.</summary>
    public static class DOTween
    {
    }
}

namespace PathologicalGames
{
    /// <summary>Empty: only for `using PathologicalGames;`.</summary>
    public static class PoolManager
    {
    }
}

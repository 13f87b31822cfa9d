// Stand-in for the PathologicalGames pooling plug-in's namespace, which UIMainLogic imports and does not use.
namespace PathologicalGames
{
    static class Imported { }
}

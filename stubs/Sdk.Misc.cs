// Stand-in for RTLTMPro (right-to-left text): the game only has a `using` for it, so the namespace just has to exist.
namespace RTLTMPro
{
    internal static class Placeholder { }
}

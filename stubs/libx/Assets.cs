// Stand-in for xasset's libx.Assets namespace (src only imports it).
namespace libx.Assets
{
    internal static class Namespace { }
}

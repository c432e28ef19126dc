// Stand-in for Final IK / PuppetMaster by RootMotion (third-party animation packages): src only imports the namespaces.
#pragma warning disable

namespace RootMotion
{
    internal static class RootMotionHolder { }
}

namespace RootMotion.Dynamics
{
    internal static class RootMotionDynamicsHolder { }
}

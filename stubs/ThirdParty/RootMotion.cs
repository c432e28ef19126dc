// Stand-in for Final IK / PuppetMaster by RootMotion (third-party animation packages): src only imports the RootMotion.Dynamics namespace.
#pragma warning disable

namespace RootMotion.Dynamics
{
    internal static class RootMotionDynamicsHolder { }
}

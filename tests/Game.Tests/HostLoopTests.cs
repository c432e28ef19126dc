using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HostLoopTests : HostTest
    {
        [Fact]
        public void DeactivateAfterAWhile_TurnsItsObjectOffAndGivesAFullIntervalAfterReEnabling()
        {
            var d = Make<DeactivateAfterAWhile>("timer", x => x.TimeToStop = 0.5f);
            Host.Run(0.45f);
            Assert.True(d.gameObject.activeSelf);
            Host.Run(0.1f);
            Assert.False(d.gameObject.activeSelf);

            d.gameObject.SetActive(true);
            Host.Run(0.45f);
            Assert.True(d.gameObject.activeSelf);
            Host.Run(0.1f);
            Assert.False(d.gameObject.activeSelf);
        }

        [Fact]
        public void ComponentOnInactiveObject_GetsNoUpdateUntilActivated()
        {
            var go = new GameObject("off");
            go.SetActive(false);
            var d = go.AddComponent<DeactivateAfterAWhile>();
            d.TimeToStop = 0.1f;
            Host.Run(1f);
            go.SetActive(true);
            Host.Run(0.05f);
            Assert.True(go.activeSelf);
            Host.Run(0.1f);
            Assert.False(go.activeSelf);
        }
    }
}

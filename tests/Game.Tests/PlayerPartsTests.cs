using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PlayerPartsTests : PlayerScene
    {
        CharcterAnimatorChange Cac;
        PowerCollectingManager Pcm;
        FarkAnimatorReferences Fark;

        public PlayerPartsTests()
        {
            StageTimer.StageTime = 0; StageScore.NoScore = false; LevelProgressControl.LevelOver = false;
            Monitors_Interactions.HasShield = false; ItenDropBuffsControl.ItenDropIndex = 0;
        }

        static ScoreManager Score()
        {
            return Make<ScoreManager>("Score", m =>
            {
                var note = Go("Notice");
                note.AddComponent<Text>();
                m.ScoreAddedObject = Host.AsPrefab(note);
                Fill(m);
                m.LerpSpeed = 50;
            });
        }

        void Switcher()
        {
            Build(new Vector3(0, 1, 0), default, () =>
            {
                var ev = Anim.gameObject.AddComponent<AttackEvents>();
                ev.Action = Am; ev.Player = Ph; ev.Attack = A7;
                Fill(ev);
                Cac = Anim.gameObject.AddComponent<CharcterAnimatorChange>();
                Cac.Actions = Am;
                Fill(Cac);
                Fark = Anim.gameObject.AddComponent<FarkAnimatorReferences>();
                Fill(Fark);
                Pcm = P.AddComponent<PowerCollectingManager>();
                Pcm.Attacks = ev; Pcm.CharacterScript = Cac;
                Fill(Pcm);
            });
            Host.Run(0.2f);
        }

        GameObject Pickup(string name)
        {
            var g = Go(name, null, P.transform.position);
            Box(g, Vector3.one, true, "Power");
            Host.Step();
            return g;
        }

        void Press(string button)
        {
            Pad.SetButton(button, true);
            Host.Step();
            Pad.SetButton(button, false);
        }

        [Fact]
        public void PowerPickupsAndDpad_SwitchCharacterSkinAvatarAndLayers_SlotsSaved()
        {
            Switcher();
            Assert.Equal(0, PlayerPrefs.GetInt("P_Right0", -1));
            var blade = Pickup("BLADE");
            Assert.Equal(3, PlayerPrefs.GetInt("P_Right0"));
            Assert.Equal(3, CharcterAnimatorChange.Character);
            Assert.True(Cac.Skins[3].activeSelf && !Cac.Skins[0].activeSelf);
            Assert.Same(Cac.Parent, Cac.Skins[3].transform.parent);
            Assert.Same(Cac.SkinRep, Cac.Skins[0].transform.parent);
            Assert.Equal(3, Anim.GetInteger("Character"));
            Assert.Same(Cac.CharacterAvatar[3], Anim.avatar);
            Assert.Equal(1f, Anim.GetLayerWeight(6));
            Assert.False(blade);
            Pickup("HAMMER");
            Assert.Equal(1, PlayerPrefs.GetInt("P_Down0"));
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Assert.True(Pickup("HAMMER"));
            Press("D_right");
            Assert.Equal(3, CharcterAnimatorChange.Character);
            Assert.True(Pcm.Right.GetCurrentAnimatorStateInfo(0).IsName("DpadShow"));
            Host.Run(0.2f);
            Press("D_up");
            Assert.Equal(0, CharcterAnimatorChange.Character);
            Assert.Same(Fark.Animators[0], Fark.GetAnimator());
            Assert.Empty(Host.Errors);
        }

        [Theory]
        [InlineData(1, 3, 4, 2)]
        [InlineData(0, 4, 3, 1)]
        public void FullSlots_NewPowerTakesTheCurrentCharactersSlotElseShiftsIn_SavedCharacterLoadsOnce(int character, int right, int down, int left)
        {
            PlayerPrefs.SetInt("P_Right0", 3); PlayerPrefs.SetInt("P_Down0", 1); PlayerPrefs.SetInt("P_Left0", 2);
            PlayerPrefs.SetInt("PowerSave0", character);
            Switcher();
            Assert.Equal(character, CharcterAnimatorChange.Character);
            Assert.Equal(0, PlayerPrefs.GetInt("PowerSave0"));
            Pickup("BIKE");
            Assert.Equal(new[] { right, down, left }, new[] { PlayerPrefs.GetInt("P_Right0"), PlayerPrefs.GetInt("P_Down0"), PlayerPrefs.GetInt("P_Left0") });
            Assert.Equal(4, CharcterAnimatorChange.Character);
        }

        [Fact]
        public void Dpad_IgnoredWithin016sOfASwitchAndWhileHurt_UnknownPickupStays()
        {
            PlayerPrefs.SetInt("P_Right0", 3); PlayerPrefs.SetInt("P_Down0", 1); PlayerPrefs.SetInt("P_Left0", 2);
            Switcher();
            Press("D_down");
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Press("D_left");
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Host.Run(0.2f);
            Hurt.GetHurt(0);
            Press("D_left");
            Assert.Equal(1, CharcterAnimatorChange.Character);
            Assert.True(Pickup("RING"));
        }

        [Fact]
        public void Bike_BoostRunningOutAndBackTogglesTheBikeObjectsWithParticleAndSound()
        {
            Switcher();
            foreach (var b in Cac.BikeObjects) b.SetActive(false);
            Cac.Switch(4);
            Host.Step();
            var sound = Cac.BikeChangeParti.GetComponent<AudioSource>();
            Assert.True(Cac.BikeObjects.All(b => b.activeSelf) && Cac.BikeMiscObjects.All(b => b.activeSelf));
            Assert.Equal(1f, Anim.GetLayerWeight(8));
            Assert.Equal(1, Cac.BikeChangeParti.PlayCount);
            Assert.Equal(1, sound.PlayCount);
            Action00_Regular.Bike_BoostAmmount = 0;
            Host.Step();
            Assert.DoesNotContain(Cac.BikeObjects, b => b.activeSelf);
            Assert.Equal(new Vector3(0, 4, 0), Cac.Skins[4].transform.localPosition - Cac.Skins[0].transform.localPosition);
            Assert.Equal(2, sound.PlayCount);
        }

        [Fact]
        public void MonitorBubbles_RingGivesBitsScoreChargeAndHpOnce_EnergyAndShieldBubbles()
        {
            PlayerPrefs.SetInt("Bits0", 100);
            Build(new Vector3(0, 1, 0));
            var sm = Score();
            var ring = Go("Ring");
            ring.AddComponent<AudioSource>();
            ring.AddComponent<RingGiverControl>();
            var monitor = Go("Monitor", null, new Vector3(0, 1, 0.9f));
            Box(monitor, new Vector3(1, 2, 1));
            monitor.AddComponent<MonitorData>().MonitorExplosion = Host.AsPrefab(ring);
            PlayerHealthAndStats.PlayerHP = 50;
            Host.Step();
            Assert.False(monitor);
            var bubble = GameObject.Find("Ring(Clone)");
            Assert.Equal(new Vector3(0, 1, 0.9f), bubble.transform.position);
            Host.Run(1.04f);
            Assert.Equal(400f, ScoreManager.CurrentScore);
            Assert.Equal("+ 400 Bits Bubble! +40 Bits!", sm.ScoreAddPos.GetChild(0).GetComponent<Text>().text);
            Assert.Equal(140, PlayerPrefs.GetInt("Bits0"));
            Assert.Equal(0.125f, ScoreManager.Charge, 4);
            Assert.Equal(51f, PlayerHealthAndStats.PlayerHP);
            Assert.Equal(1, bubble.GetComponent<AudioSource>().PlayCount);
            Host.Run(2f);
            Assert.False(bubble);
            Assert.Equal(140, ScoreManager.Bits);
            var energy = Go("EnergyBubble").AddComponent<EnergyGiverControl>();
            Host.Run(1.2f);
            Assert.True(energy);
            Host.Step();
            Assert.False(energy);
            Assert.Equal(60f, PlayerHealthAndStats.Energy, 2);
            Assert.Equal(800f, ScoreManager.CurrentScore);
            Go("ShieldBubble").AddComponent<ShieldGiverControl>().gameObject.AddComponent<AudioSource>();
            Host.Run(1.04f);
            Assert.True(Monitors_Interactions.HasShield);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Buffs_CountersDriveIconsMetersAndAmounts_AttackBuffScalesDamage_DropsRotate()
        {
            Build(new Vector3(0, 1, 0));
            var buffs = Make<ItenDropBuffsControl>("Buffs", b => { Fill(b); b.Player = Ph; });
            Host.Step();
            ItenDropBuffsControl.SetBuffs(true, true, false);
            Host.Run(0.04f);
            Assert.Equal(0.998f, buffs.SpeedMetter.fillAmount, 4);
            Assert.Equal(1.5f, ItenDropBuffsControl.SpeedAmmGlobal);
            Assert.True(buffs.SpeedIcon.activeSelf && buffs.AttackIcon.activeSelf && !buffs.DeffenseIcon.activeSelf);
            Assert.Equal(11f, AttackEvents.GetDamageToDeal(10, 1), 3);
            Host.Run(19.94f);
            Assert.True(buffs.SpeedIcon.activeSelf);
            Host.Step();
            Assert.False(buffs.SpeedIcon.activeSelf);
            Assert.Equal(1f, ItenDropBuffsControl.SpeedAmmGlobal);
            Assert.Equal(0.5f, buffs.AttackMetter.fillAmount, 3);
            var drops = Enumerable.Range(0, 12).Select(i => ItenDropBuffsControl.GetDropIten()).ToArray();
            Assert.Equal(buffs.DropList.Append(buffs.DropList[0]), drops);
        }

        [Fact]
        public void Score_ChargeAndAttackLevelMultiply_NoticeAndDetail_ChargeDecays_TimePenalty_BitsCounter()
        {
            Build(new Vector3(0, 1, 0));
            var sm = Score();
            PlayerHealthAndStats.AddEnergy(50);
            Host.Step();
            ScoreManager.AddStageScore(100);
            Host.Step();
            Assert.Equal("000,000,400", sm.ScoreText.text);
            Assert.Equal("+ 400  ", sm.ScoreAddPos.GetChild(0).GetComponent<Text>().text);
            ScoreManager.AddMultiplier(2);
            Host.Step();
            Assert.Equal("SCORE MULTIPLIER: 3X+ ATTACK: 2X", sm.ScoreMultiDetailText.text);
            Assert.Equal(3f, sm.ScoreTextAnim.GetFloat("Multi"));
            ScoreManager.AddStageScore(100);
            Host.Step();
            Assert.Equal(1200f, ScoreManager.CurrentScore);
            Assert.Equal(2, sm.ScoreAddPos.childCount);
            Host.Run(2.5f);
            Assert.InRange(ScoreManager.Charge, 0.9f, 1.1f);
            StageTimer.StageTime = 500;
            Host.Step();
            Assert.Equal("", sm.PenaltyText.text);
            Host.Run(1f);
            Assert.Equal("TIME PENALTY!", sm.PenaltyText.text);
            Assert.Equal(1195f, ScoreManager.CurrentScore, 0);
            ScoreManager.Bits = 1234;
            var bits = Make<BitsCounter>("Bits", b => b.gameObject.AddComponent<Text>());
            Assert.Equal("000,001,234 - BITS", bits.GetComponent<Text>().text);
            Assert.Equal(1234, PlayerPrefs.GetInt("Bits0"));
        }

        [Fact]
        public void Score_ChargeAndScoreClamped_LongPenalty_NoScoreZeroes()
        {
            Build(new Vector3(0, 1, 0));
            Score();
            Host.Step();
            ScoreManager.AddMultiplier(100);
            ScoreManager.CurrentScore = 2e9f;
            Host.Step();
            Assert.Equal(20f, ScoreManager.Charge);
            Assert.Equal(1e9f, ScoreManager.CurrentScore);
            ScoreManager.CurrentScore = 100;
            StageTimer.StageTime = 601;
            Host.Run(1f);
            Assert.Equal(70f, ScoreManager.CurrentScore, 0);
            ScoreManager.CurrentScore = -5;
            Host.Step();
            Assert.Equal(0f, ScoreManager.CurrentScore);
            StageScore.NoScore = true;
            ScoreManager.AddStageScore(100);
            Host.Step();
            Assert.Equal(0f, ScoreManager.CurrentScore);
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player as a stage builds it: floor, main camera, and the player object with its components.</summary>
    public class PlayerTests : HostTest
    {
        protected static PlayerBhysics MakePlayer()
        {
            var floor = new GameObject("Floor");
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            floor.AddComponent<BoxCollider>().size = new Vector3(500f, 1f, 500f);
            var cam = Make<Camera>("Camera", c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0f, 4f, -12f); c.gameObject.AddComponent<HedgeCamera>(); });
            return Make<PlayerBhysics>("Player", p =>
            {
                var go = p.gameObject;
                go.tag = "Player";
                go.transform.position = new Vector3(0f, 1f, 0f);
                p.rigid = go.AddComponent<Rigidbody>();
                go.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
                p.MainCamera = cam.transform;
                var skin = new GameObject("Skin");
                skin.transform.SetParent(go.transform, false);
                var anim = skin.AddComponent<Animator>();
                skin.AddComponent<SetPosition>().Target = go.transform;
                skin.AddComponent<SkinPosition>().Player = p;
                var inp = go.AddComponent<PlayerBinput>();
                var actions = go.AddComponent<ActionManager>();
                var regular = go.AddComponent<Action00_Regular>();
                regular.CharacterAnimator = anim;
                regular.sounds = go.AddComponent<SonicSoundsControl>();
                regular.FX = go.AddComponent<SonicEffectsControl>();
                go.AddComponent<Action01_Jump>();
                go.AddComponent<HomingAttackControl>();
                var hurt = go.AddComponent<HurtControl>();
                go.AddComponent<Objects_Interaction>();
                go.AddComponent<Action06_Dash>();
                var attack = go.AddComponent<Action07_Attack>();
                attack.CharacterAnimator = anim; attack.Inp = inp; attack.CharactersThatFace = new bool[7]; attack.StopIfThisCharacter = new bool[7];
                var super = go.AddComponent<Action08_SuperMoves>();
                super.Cam = cam.GetComponent<HedgeCamera>(); super.Actions = actions; super.Hurt = hurt;
                super.Thresholds = Enumerable.Repeat(1000f, 11).ToArray();
                foreach (var mb in go.GetComponents<MonoBehaviour>()) Fill(mb);
            });
        }

        // Gives each unset public engine-type field a fresh object, as the scene's references would.
        static void Fill(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (t.Assembly != typeof(GameObject).Assembly || t == typeof(MonoBehaviour) || (f.GetValue(c) is UnityEngine.Object o && o) || (f.GetValue(c) is Array a && a.Length > 0)) continue;
                Func<object> make = () =>
                {
                    if (t == typeof(AnimationCurve)) return AnimationCurve.Constant(0f, 1f, 1f);
                    if (t == typeof(Material)) return new Material((Shader)null);
                    if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(t);
                    var go = new GameObject(f.Name);
                    var made = t == typeof(GameObject) || t == typeof(Transform) ? null : go.AddComponent(t);
                    go.transform.SetParent(c.transform, false);
                    return t == typeof(GameObject) ? go : (object)made ?? go.transform;
                };
                if (!f.FieldType.IsArray) { if (!t.IsValueType) f.SetValue(c, make()); continue; }
                var arr = Array.CreateInstance(t, 14);
                if (!t.IsValueType) for (int i = 0; i < arr.Length; i++) arr.SetValue(make(), i);
                f.SetValue(c, arr);
            }
        }

        [Fact]
        public void RunsOnTheFloorWhileTheStickIsHeld()
        {
            Host.FrameTime = 0.02f;
            PlayerHealthAndStats.PlayerHP = 100f;
            var player = MakePlayer();
            Rewired.ReInput.players.GetPlayer(0).SetAxis("LeftAnalogY", 1f);
            Host.Run(0.2f);
            float early = player.SpeedMagnitude;
            Host.Run(0.4f);
            Assert.True(player.Grounded);
            Assert.True(early > 0f && player.SpeedMagnitude > early, early + " then " + player.SpeedMagnitude);
            Assert.True(player.transform.position.z > 1f && Mathf.Abs(player.transform.position.y - 1f) < 0.1f);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void JumpsWhenJumpIsPressed()
        {
            Host.FrameTime = 0.02f;
            PlayerHealthAndStats.PlayerHP = 100f;
            var player = MakePlayer();
            Host.Run(0.2f);
            Rewired.ReInput.players.GetPlayer(0).SetButton("Jump", true);
            Host.Step();
            Assert.Equal(1, player.Actions.Action);
            Assert.True(player.rigid.velocity.y > 0f);
            Host.Step();
            Assert.False(player.Grounded);
            Assert.Empty(Host.Errors);
        }
    }
}

/*
 * Builds each prefab the game asks Resources for, by path. Known paths get the bunny, background
 * pieces, a throwable carrot or an effect. Any path under Levels/ gets a level part whose hazard
 * is chosen by the last path word. Items on a part are tagged children with trigger colliders,
 * which Hit in Host.cs finds by tag.
 */
using Assets;
using Assets.IOToolkit.Behaviours;
using Assets.Scripts;
using Assets.Scripts.Game.Background;
using Assets.Scripts.Game.Npcs;
using Assets.Scripts.Game.Player.Modes.Behaviours;
using Assets.Scripts.Model;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Example
{
    // The prefabs the game loads through Resources, built as Unity's asset files would hold them; art is blank.
    public partial class Host
    {
        private static GameObject BuildPrefab(string path)
        {
            switch (path)
            {
                // Any other path not under Levels/ gives null.
                case ResourceInstantiator.BunnyPath:
                    return Bunny();
                case ResourceInstantiator.BackgroundLayerPath:
                    var layer = Body(null, "BackgroundLayer", Vector3.zero);
                    layer.AddComponent<SpriteRenderer>();
                    layer.AddComponent<GameVerticalParallaxPhyBackgroundLayer>();
                    return layer;
                case ResourceInstantiator.BackgroundWallPath:
                    var wall = Body(null, "Wall", Vector3.zero).AddComponent<WallLayerView>();
                    wall.Right = Add<SpriteRenderer>(wall.gameObject, "Right");
                    wall.Left = Add<SpriteRenderer>(wall.gameObject, "Left");
                    wall.Right.sprite = wall.Left.sprite = new Sprite("Wall", new Vector2(10, 10));
                    return wall.gameObject;
                case ResourceInstantiator.ThrowableCarrotPath:
                    var carrot = Obj("ThrowableCarrot", null);
                    carrot.AddComponent<SpriteRenderer>().sprite = new Sprite("Carrot", new Vector2(0.5f, 0.5f));
                    carrot.AddComponent<BoxCollider2D>();
                    carrot.AddComponent<CarrotView>();
                    carrot.AddComponent<ThrowableCarrotView>().ModX = 1.5f;
                    return carrot;
                case ResourceInstantiator.DoubleJumpEffectPath:
                    var jump = Obj("DoubleJump", null).AddComponent<DoubleJumpEffect>();
                    jump.Sprite = jump.gameObject.AddComponent<SpriteRenderer>();
                    return jump.gameObject;
                case ResourceInstantiator.FreezeEffectPath:
                    return Obj("Freeze", null).AddComponent<FreezeBehaviour>().gameObject;
                case ResourceInstantiator.ShockwavePath:
                    return Obj("Shockwave", null).AddComponent<ParticleSystem>().gameObject;
            }
            // The kind is the text after the last slash; for example, "Levels/Spikes" builds a
            // Spikes part.
            return path.StartsWith("Levels/") ? LevelPart(path.Substring(path.LastIndexOf('/') + 1)) : null;
        }

        private static GameObject Bunny()
        {
            var bunny = Obj("Bunny", null);
            // Both the bunny and its sprite child are tagged Player, and the bunny's main collider
            // sits on that child.
            bunny.tag = "Player";
            bunny.AddComponent<Rigidbody2D>();
            bunny.AddComponent<AfterImageBehaviour>();
            var player = bunny.AddComponent<PlayerBehaviour>();
            player.MaxY = 0;
            var sprite = Obj("Sprite", bunny);
            sprite.tag = "Player";
            player.SpriteRenderer = sprite.AddComponent<SpriteRenderer>();
            player.SpriteRenderer.sprite = new Sprite("Bunny", Vector2.one);
            player.Animator = sprite.AddComponent<Animator>();
            player.Animator.AddState("IsDead", new PlayerDeadStateMachineBehaviour(), 1);
            player.Collider = sprite.AddComponent<BoxCollider2D>();
            // The extra collider, the boost sprites, the attract field and the shield start
            // inactive under the bunny.
            player.ExtendedCollider = Add<BoxCollider2D>(bunny, "ExtendedCollider", false).gameObject;
            player.BoostGo = Add<SpriteRenderer>(bunny, "Boost", false);
            player.SuperBoostGo = Add<SpriteRenderer>(bunny, "SuperBoost", false);
            // The attract field is a trigger circle with its own field sprite.
            var attract = Add<CircleCollider2D>(bunny, "Attract", false);
            attract.isTrigger = true;
            attract.gameObject.AddComponent<AttachAttractToCarrotsBehaviour>();
            Add<SpriteRenderer>(attract.gameObject, "Field");
            Add<ShieldView>(bunny, "Shield", false);
            return bunny;
        }

        // A level part of one kind (the last word of its path), with two carrots on it.
        private static GameObject LevelPart(string kind)
        {
            // Each part is a gravity-free body carrying a LevelPartView, and its carrots are
            // Regular.
            var part = Body(null, kind, Vector3.zero).AddComponent<LevelPartView>();
            Item<CarrotView>(part.gameObject, "Carrots", "Carrot", new Vector3(-1.5f, 2)).CarrotType = CarrotType.Regular;
            Item<CarrotView>(part.gameObject, "Carrots", "Carrot", new Vector3(1.5f, 4)).CarrotType = CarrotType.Regular;
            // Each named kind adds one hazard; any other kind gives a part with only the two
            // carrots.
            switch (kind)
            {
                case "Spikes":
                    Item<SpikeView>(part.gameObject, "Enemies", "Spikes", new Vector3(-1.8f, 0));
                    break;
                case "Zapper":
                    Item<ZapperView>(part.gameObject, "Enemies", "Zapper", new Vector3(0, 1)).gameObject.AddComponent<Animator>();
                    break;
                case "Ride":
                    Item<RideView>(part.gameObject, "Rides", "Ride", new Vector3(0, 3));
                    break;
                case "Hawks":
                    // The warning starts inactive; both hawks sit under HawkParent, and
                    // StaticLevelPartView is tied back to the part.
                    var hawks = Item<HawkDispatchManager>(part.gameObject, "Enemies", "Hawks", Vector3.zero);
                    hawks.Warning = Add<Animator>(hawks.gameObject, "Warning", false).gameObject;
                    hawks.HawkParent = Obj("HawkParent", hawks.gameObject);
                    Item<HawkView>(hawks.HawkParent, "Enemies", "Hawk", new Vector3(-1, 3));
                    Item<HawkView>(hawks.HawkParent, "Enemies", "Hawk", new Vector3(1, 5));
                    hawks.StaticLevelPartView = hawks.gameObject.AddComponent<StaticLevelPartView>();
                    hawks.StaticLevelPartView.Parent = part;
                    break;
                case "Skunk":
                    var skunk = Item<SkunkView>(part.gameObject, "Enemies", "Skunk", new Vector3(-1.9f, 1));
                    skunk.gameObject.AddComponent<Animator>();
                    skunk.gameObject.AddComponent<SpriteRenderer>();
                    // NormalCollider is the trigger collider Item added, since GetComponent
                    // returns it before the second collider exists. The second collider is kept as
                    // the flipped one.
                    skunk.NormalCollider = skunk.GetComponent<BoxCollider2D>();
                    skunk.FlipedCollider = skunk.gameObject.AddComponent<BoxCollider2D>();
                    skunk.SkunkFireView = Add<SkunkProjectileAnimationView>(skunk.gameObject, "Fire");
                    skunk.SkunkFireView.SpriteRenderer = skunk.SkunkFireView.gameObject.AddComponent<SpriteRenderer>();
                    skunk.SkunkFireView.Animator = skunk.SkunkFireView.gameObject.AddComponent<Animator>();
                    // The projectile is an inactive enemy under the fire view and starts hidden.
                    var projectile = Item<SkunkProjectileView>(skunk.SkunkFireView.gameObject, "Enemies", "Projectile", Vector3.zero);
                    projectile.gameObject.AddComponent<SpriteRenderer>();
                    projectile.gameObject.SetActive(false);
                    skunk.SkunkFireView.Projectile = projectile.gameObject;
                    break;
                case "Laser":
                    var laser = Item<SectionLaserView>(part.gameObject, "Enemies", "SectionLaser", new Vector3(0, 2));
                    laser.gameObject.AddComponent<Animator>();
                    laser.DelayTime = 1;
                    // Three tells and two big tellers are children of the laser, and the big
                    // tellers carry animators.
                    laser.Tells = new[] { Obj("Tell1", laser.gameObject), Obj("Tell2", laser.gameObject), Obj("Tell3", laser.gameObject) };
                    laser.BigTellers = new[] { Add<Animator>(laser.gameObject, "BigTeller1").gameObject, Add<Animator>(laser.gameObject, "BigTeller2").gameObject };
                    break;
            }
            return part.gameObject;
        }

        private static T Item<T>(GameObject parent, string tag, string name, Vector3 position) where T : Component
        {
            // The item is placed at its local position inside the parent, tagged, and given a
            // trigger collider before T is added, so T is added to an object that already has its
            // collider.
            var item = Obj(name, parent);
            item.tag = tag;
            item.transform.localPosition = position;
            item.AddComponent<BoxCollider2D>().isTrigger = true;
            return item.AddComponent<T>();
        }
    }
}

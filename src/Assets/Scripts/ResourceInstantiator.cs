/*
 * Loads prefabs, sprites and animator controllers from Unity Resources by path and instantiates
 * prefabs under a given parent. Prefab creation goes through Create, which logs and returns null
 * when a prefab is missing. Sprite loads go through LoadSprite, which builds a placeholder sprite
 * named after the last path segment instead of returning null. Background and wall sprites size
 * that placeholder to the main camera's view.
 */
using System.Linq;
using Assets.Scripts.Game.Background;
using Assets.Scripts.Model;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Assets.Scripts
{
    public static class ResourceInstantiator
    {
        public const string BunnyPath = "Prefabs/Bunny";
        public const string BackgroundLayerPath = "Prefabs/BackgroundLayer";
        public const string BackgroundWallPath = "Prefabs/BackgroundWall";
        public const string ThrowableCarrotPath = "Prefabs/ThrowableCarrot";
        public const string DoubleJumpEffectPath = "Prefabs/DoubleJumpEffect";
        public const string FreezeEffectPath = "Prefabs/FreezeEffect";
        public const string ShockwavePath = "Prefabs/Shockwave";
        /// <summary>
        /// Number of placeholder sprites GetSprites builds when an atlas yields none.
        /// </summary>
        private const int BlankSprites = 6;

        public static GameObject CreateCopy(GameObject original)
        {
            // Unlike the other creators, the copy is not loaded from Resources and gets no parent.
            return Object.Instantiate(original);
        }

        public static GameObject CreateBunny(GameObject parent, BunnyType type)
        {
            return Create(BunnyPath, parent.transform);
        }

        public static GameObject CreateLevelPart(GameObject parent, string path)
        {
            return Create(path, parent.transform);
        }

        public static GameObject CreateBackgroundLayer(GameObject parent)
        {
            return Create(BackgroundLayerPath, parent.transform);
        }

        public static GameObject CreateBackgroundWall(GameObject parent)
        {
            return Create(BackgroundWallPath, parent.transform);
        }

        public static GameObject CreateThrowableCarrot(GameObject parent, CarrotType type)
        {
            var carrot = Create(ThrowableCarrotPath, parent.transform);
            // Throws NullReferenceException if the prefab is missing, since Create then returns
            // null, or if it has no CarrotView.
            carrot.GetComponent<CarrotView>().CarrotType = type;
            return carrot;
        }

        public static GameObject CreateDiamondCarrot(GameObject parent)
        {
            // Uses the Gold type, worth 5 carrots by CarrotType's numbering.
            return CreateThrowableCarrot(parent, CarrotType.Gold);
        }

        public static GameObject AddDoubleJumpEffect(Transform parent)
        {
            return Create(DoubleJumpEffectPath, parent);
        }

        public static void SetFreezeEffect(GameObject enemy)
        {
            Create(FreezeEffectPath, enemy.transform);
        }

        public static void SpawnShockwave(Vector3 position, GameObject parent)
        {
            // Parented first, then moved to a world position, so only the parent's rotation and
            // scale carry over.
            Create(ShockwavePath, parent.transform).transform.position = position;
        }

        public static Sprite[] GetSprites(string atlas)
        {
            var sprites = Resources.LoadAll<Sprite>(atlas);
            if (sprites != null && sprites.Length > 0)
            {
                return sprites;
            }

            // Placeholders are named atlas plus index: an atlas "Walk" yields Walk0 to Walk5, each
            // with Vector2.one as the size argument.
            return Enumerable.Range(0, BlankSprites).Select(i => new Sprite(atlas + i, Vector2.one)).ToArray();
        }

        public static Sprite GetStoreSprite(string type, string data)
        {
            return LoadSprite("Sprites/Store/" + type + "/" + data);
        }

        public static Sprite GetIapSprite(string id)
        {
            return LoadSprite("Sprites/Iap/" + id);
        }

        public static Sprite GetMissionImage(RewardValue rewardValue)
        {
            // The enum name forms the path; RewardValue.Silver loads Sprites/Missions/Silver.
            return LoadSprite("Sprites/Missions/" + rewardValue);
        }

        public static Sprite GetAchievementImage(string id)
        {
            // A null id loads the Locked image.
            return LoadSprite("Sprites/Achievements/" + (id ?? "Locked"));
        }

        public static Sprite GetDailyMissionSprite(int letter)
        {
            return LoadSprite("Sprites/DailyLetters/" + letter);
        }

        public static Sprite GetBackgroundLayerSprite(BackgroundType type, string layerName)
        {
            // The camera-view size is the placeholder size when the layer image is missing.
            return LoadSprite("Sprites/Backgrounds/" + type + "/" + layerName, ScreenSize());
        }

        public static Sprite GetBackgroundWallSprite(string name)
        {
            return LoadSprite("Sprites/Walls/" + name, ScreenSize());
        }

        public static RuntimeAnimatorController GetSkinAnimator(PlayerSkinType skin)
        {
            var controller = Resources.Load<RuntimeAnimatorController>("Animators/" + skin);
            // Returns a new empty controller instead of null when none is found.
            return controller != null ? controller : new RuntimeAnimatorController();
        }

        private static GameObject Create(string path, Transform parent)
        {
            var prefab = Resources.Load<GameObject>(path);
            // Logs the missing path and returns null; callers that use the result directly will
            // throw.
            if (prefab == null)
            {
                Debug.LogError("Missing prefab " + path);
                return null;
            }

            return Object.Instantiate(prefab, parent);
        }

        private static Sprite LoadSprite(string path, Vector2? blankSize = null)
        {
            var sprite = Resources.Load<Sprite>(path);
            // The placeholder name is the text after the last slash, so Sprites/Iap/coins gives
            // coins; with no slash LastIndexOf is -1 and the whole path is used.
            return sprite != null ? sprite : new Sprite(path.Substring(path.LastIndexOf('/') + 1), blankSize ?? Vector2.one);
        }

        private static Vector2 ScreenSize()
        {
            // orthographicSize is half the view height, and the width follows the screen aspect:
            // size 5 on a 1920×1080 screen gives 10 high and about 17.78 wide. Throws if there is
            // no main camera.
            var height = 2 * Camera.main.orthographicSize;
            return new Vector2(height * Screen.width / Screen.height, height);
        }
    }
}

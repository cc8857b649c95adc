/*
 * Drives the game from text commands. The constructor routes scene and prefab loading to the
 * builders in Scenes.cs and Prefabs.cs, Boot loads the first scene, and Execute turns each command
 * line into Wait, Tap, Click, Hit, Screen or Quit. Wait, Tap, Click and Hit end by running the
 * engine loop for a time or a frame, so the game reacts before the next command is read. Click and
 * Screen find their targets by reflection over the components of active objects. Hit chooses or
 * makes a tagged object and sends the contact messages physics would send. Command results and
 * engine log lines both go to the output callback.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views.Components;
using Assets.Scripts.Views.Reward;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    // Unity's part and the player's hand: it steps the engine stand-in, builds what the game loads
    // (Scenes.cs, Prefabs.cs) and turns commands into taps, clicks and contacts.
    public partial class Host : IDisposable
    {
        /// <summary>
        /// Receives command results, screen dumps and every engine log line; set once in the
        /// constructor.
        /// </summary>
        private readonly Action<string> _output;

        public Host(string saveFolder, Action<string> output)
        {
            _output = output;
            EngineLoop.Reset();
            // Save data written under persistentDataPath lands in the folder the caller chose.
            Application.persistentDataPath = saveFolder;
            // From here on, scene loads call BuildScene and resource loads call BuildPrefab, so
            // the game builds its objects through this host.
            SceneManager.Builder = BuildScene;
            Resources.PrefabBuilder = BuildPrefab;
            // The project's Script Execution Order: the bunny sets up its rides before the HUD reads them, and the
            // box view its sprites before the reward screen resets it.
            EngineLoop.ExecutionOrder[typeof(PlayerBehaviour)] = -100;
            EngineLoop.ExecutionOrder[typeof(OpeningBoxView)] = -50;
            // The log event is static on Application, so Dispose removes this handler; otherwise a
            // later host's logs would also reach this one's output.
            Application.logMessageReceivedThreaded += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceivedThreaded -= OnLog;
        }

        public void Boot()
        {
            // Gives the boot scene one second of engine time to run its startup behaviours before
            // any command arrives.
            SceneManager.LoadScene(GameNavigationService.Boot);
            Wait(1);
        }

        public bool Execute(string line)
        {
            // Runs of spaces count as one separator, so "wait   2" and "wait 2" are the same
            // command.
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            // Returns false only after a quit command completes, which tells the caller to stop
            // reading. Any exception, such as IndexOutOfRange for "click" without arguments or a
            // format error in a number, is reported and the host keeps going.
            try
            {
                switch (words[0])
                {
                    case "wait":
                        // "wait 2.5" runs 2.5 s and a bare "wait" runs 1 s. The invariant culture
                        // makes the decimal separator a dot on every machine.
                        Wait(Number(words, 1f));
                        break;
                    case "tap":
                        // A bare "tap" holds the touch for 0.1 s.
                        Tap(Number(words, 0.1f));
                        break;
                    case "click":
                        Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                        break;
                    case "hit":
                        Hit(words[1], words.Length > 2 ? words[2] : null);
                        break;
                    case "screen":
                        _output(Screen());
                        break;
                    case "quit":
                        Quit();
                        return false;
                    default:
                        _output("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                // Reflection wraps errors thrown by the game's method in a
                // TargetInvocationException, so the inner message is shown when there is one.
                _output("cannot do '" + line + "': " + (e.InnerException ?? e).Message);
            }
            return true;
        }

        public void Wait(float seconds)
        {
            EngineLoop.Run(seconds);
        }

        public void Tap(float seconds)
        {
            // UnityEngine.Screen is written out because Host's own Screen method hides the short
            // name. The touch goes to the centre of the screen.
            Input.SetTouch(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f));
            EngineLoop.Run(seconds);
            Input.SetTouch(null);
            // One more frame after the release lets the game see the touch end.
            EngineLoop.Run(EngineLoop.FrameTime);
        }

        // What a button bound to that public method does; a toggle or slider the method reads takes ARG first.
        public void Click(string view, string method, string arg)
        {
            // VIEW may be TypeName#N to pick the Nth match, counted from 1 in the order Active
            // returns them. For example, "HudView#2" takes the second HudView and "HudView" takes
            // the first. N of 0 or less, or larger than the count, makes ElementAtOrDefault return
            // null and leads to the error below.
            var spec = view.Split('#');
            var index = spec.Length > 1 ? int.Parse(spec[1]) : 1;
            var target = Active<MonoBehaviour>().Where(b => b.GetType().Name == spec[0]).ElementAtOrDefault(index - 1);
            if (target == null)
            {
                throw new InvalidOperationException("no active " + view);
            }
            // The first public instance method with that name is used, so overloads are not told
            // apart; an unknown name makes First throw.
            var info = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).First(m => m.Name == method);
            if (arg != null)
            {
                // Controls are set before the call, so a method that reads a toggle or slider sees
                // ARG.
                SetControls(target, method, arg);
            }
            var parameters = info.GetParameters();
            // Only the first parameter takes ARG, converted to its type. Every other parameter
            // gets its declared default, or null when it has none. For example, Foo(int n, bool b
            // = true) with ARG "3" is called as (3, true). A method with no parameters uses ARG
            // only through SetControls.
            var values = parameters.Select((p, i) => i == 0 && arg != null ? Parse(arg, p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            info.Invoke(target, values);
            EngineLoop.Run(EngineLoop.FrameTime);
        }

        // The physics engine reports the bunny touching an object with that tag: the nearest one, or a new one of KIND.
        public void Hit(string tag, string kind)
        {
            var player = Active<PlayerBehaviour>().FirstOrDefault();
            if (player == null)
            {
                throw new InvalidOperationException("no bunny");
            }
            // Without KIND, the nearest tagged object is touched. With KIND, or when no tagged
            // object is found, a temporary one is made. "hit Carrots" touches the nearest carrot
            // or else a new Regular carrot; "hit Carrots Rainbow" always makes a new Rainbow
            // carrot.
            var other = kind == null ? Nearest(tag, player) : null;
            var created = other == null;
            if (created)
            {
                // The temporary object is placed under the bunny's parent, at the bunny's
                // position, with a trigger collider, so handlers that look at position or collider
                // get real values.
                other = Obj(kind ?? tag, player.transform.parent.gameObject);
                other.tag = tag;
                other.transform.position = player.transform.position;
                other.AddComponent<BoxCollider2D>().isTrigger = true;
                if (tag == "Carrots")
                {
                    other.AddComponent<CarrotView>().CarrotType = Parse<CarrotType>(kind, CarrotType.Regular);
                }
                else if (tag == "Enemies")
                {
                    other.AddComponent<EnemyView>().EnemyType = Parse<EnemyType>(kind, EnemyType.Regular);
                }
                else if (tag == "Rides")
                {
                    other.AddComponent<RideView>();
                }
            }
            // Panels are solid, so they get a collision message. Other tags are triggers and are
            // reported both ways. The second message is sent only if the first did not destroy the
            // object; Unity's bool conversion is false for destroyed objects.
            if (tag == "Panels")
            {
                player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
            }
            else
            {
                player.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
                if (other)
                {
                    other.SendMessage("OnTriggerEnter2D", player.Collider);
                }
            }
            if (created && other)
            {
                // UnityEngine.Object is written out because System.Object is also in scope. A
                // temporary object is removed unless the game already destroyed it.
                UnityEngine.Object.Destroy(other);
            }
            EngineLoop.Run(EngineLoop.FrameTime);
        }

        private static GameObject Nearest(string tag, PlayerBehaviour player)
        {
            // The closest active object with the tag and a collider, skipping the bunny and
            // anything under it; null when there is none.
            return EngineLoop.Objects
                .Where(o => o.activeInHierarchy && o.tag == tag && o.GetComponent<Collider2D>() != null && !IsUnder(o.transform, player.transform))
                .OrderBy(o => (o.transform.position - player.transform.position).magnitude)
                .FirstOrDefault();
        }

        // A view turned a quarter round (how the game's animations hide a panel) shows nothing.
        private static bool EdgeOn(Transform t)
        {
            // Walks up through the parents, so a hidden panel hides all its children; the
            // recursion stops at the root, whose parent is null.
            if (t == null)
            {
                return false;
            }
            var angles = t.localRotation.eulerAngles;
            return QuarterTurn(angles.x) || QuarterTurn(angles.y) || EdgeOn(t.parent);
        }

        private static bool QuarterTurn(float angle)
        {
            // Angles are first brought into 0..360, so negative ones compare correctly. Within 1
            // degree of 90 or 270 counts as edge-on; for example, -89.5 becomes 270.5, which is
            // edge-on.
            var a = (angle % 360 + 360) % 360;
            return Math.Abs(a - 90) < 1 || Math.Abs(a - 270) < 1;
        }

        private static bool IsUnder(Transform t, Transform ancestor)
        {
            // Also true when t is the ancestor itself.
            return t != null && (t == ancestor || IsUnder(t.parent, ancestor));
        }

        // Every active view on screen (not the game world's bodies and colliders) with the texts of its labels.
        public string Screen()
        {
            var text = new StringBuilder();
            // Keeps the game's own behaviours, those whose namespace starts with Assets, and drops
            // any on an object with a body or collider, and any turned edge-on.
            var views = Active<MonoBehaviour>().Where(b => b.GetType().Namespace.StartsWith("Assets")
                && b.GetComponent<Rigidbody2D>() == null && b.GetComponent<Collider2D>() == null && !EdgeOn(b.transform));
            foreach (var view in views)
            {
                // Public TextMeshProUGUI fields that are set, active in the hierarchy and
                // non-empty, written as name="text"; the name is the label object's name from
                // Label in Scenes.cs.
                var labels = view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => f.FieldType == typeof(TextMeshProUGUI))
                    .Select(f => (TextMeshProUGUI)f.GetValue(view))
                    .Where(l => l != null && l.gameObject.activeInHierarchy && !string.IsNullOrEmpty(l.text))
                    .Select(l => l.name + "=\"" + l.text + "\"").ToArray();
                // Behaviours with no label to show are listed only if their type name ends in View
                // or they are house ads.
                if (labels.Length > 0 || view.GetType().Name.EndsWith("View") || view is HouseAd)
                {
                    // An object with no parent is a scene root, which BuildScene names after the
                    // scene, so it prints as TypeName@SceneName.
                    var scene = view.transform.parent == null ? "@" + view.name : "";
                    text.AppendLine(view.GetType().Name + scene + " " + string.Join(" ", labels));
                }
            }
            // The final newline is trimmed; the result is empty when nothing qualifies.
            return text.ToString().TrimEnd();
        }

        public void Quit()
        {
            // The active objects are copied to an array first, so handlers that create or destroy
            // objects do not change the sequence being looped over.
            foreach (var go in EngineLoop.Objects.Where(o => o.activeInHierarchy).ToArray())
            {
                go.SendMessage("OnApplicationQuit");
            }
        }

        public static T[] Active<T>() where T : Component
        {
            // Components of objects active in the hierarchy, in the engine loop's object order.
            return EngineLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            // Plain logs print as they are; other types get a prefix such as "Warning: ", and
            // exceptions add the stack trace on a new line.
            _output(type == LogType.Log ? condition : type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
        }

        private static void SetControls(MonoBehaviour target, string method, string arg)
        {
            // A Toggle field whose name begins the method name gets ARG as a bool; for example, a
            // field Shake is set for a method ShakeChanged. Any Slider field gets ARG as a float
            // when the method name contains "Slider". A malformed ARG throws here, before the
            // method runs.
            foreach (var field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(Toggle) && method.StartsWith(field.Name))
                {
                    ((Toggle)field.GetValue(target)).isOn = bool.Parse(arg);
                }
                else if (field.FieldType == typeof(Slider) && method.Contains("Slider"))
                {
                    ((Slider)field.GetValue(target)).value = float.Parse(arg, CultureInfo.InvariantCulture);
                }
            }
        }

        private static object Parse(string arg, Type type)
        {
            // Enums are matched by member name; other types are converted with the invariant
            // culture, so "0.5" becomes the float 0.5.
            return type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        private static T Parse<T>(string kind, T fallback) where T : struct
        {
            // No KIND gives the fallback. Otherwise KIND must name a member of T, or Enum.Parse
            // throws and Execute reports it.
            return kind == null ? fallback : (T)Enum.Parse(typeof(T), kind);
        }

        private static float Number(string[] words, float fallback)
        {
            // The first argument after the command word, or the fallback when there is none.
            return words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : fallback;
        }
    }
}

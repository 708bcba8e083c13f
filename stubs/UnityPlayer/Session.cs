// Stand-in for the Unity player: loads the scene, runs frames, and carries out the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityPlayer
{
    public class Session
    {
        GameObject hovered;

        public Session()
        {
            Load();
        }

        public bool Closed => Engine.quit;

        // Loads the scene afresh, as entering play mode does: the scripts' static fields start again too.
        public void Load()
        {
            foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.Name.Contains('<') && !t.ContainsGenericParameters))
            {
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (type.TypeInitializer != null) Rerun(type.TypeInitializer);
            }
            hovered = null;
            Engine.BeginLoad();
            Scene.Build();
            Engine.EndLoad();
            Engine.levelLoader = _ => Load();
            Engine.Frame();
        }

        // Runs a static constructor again, which ConstructorInfo.Invoke does not do once it has run.
        static void Rerun(ConstructorInfo initializer)
        {
            var method = new DynamicMethod("rerun", null, Type.EmptyTypes, initializer.Module, true);
            var il = method.GetILGenerator();
            il.Emit(OpCodes.Call, initializer);
            il.Emit(OpCodes.Ret);
            ((Action)method.CreateDelegate(typeof(Action)))();
        }

        // Carries out one command line; the answer is written to the output.
        public void Run(string line)
        {
            var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            if (words.Count == 0 || Closed) return;
            switch (words[0])
            {
                case "key" when words.Count == 2 && Enum.TryParse(words[1], out KeyCode key):
                    Input.Press(key);
                    Engine.Frame();
                    Input.Release(key);
                    Engine.Frame();
                    break;
                case "click" when words.Count == 2:
                case "rclick" when words.Count == 2:
                    var target = Find(words[1]);
                    if (target == null) return;
                    var handlers = target.GetComponents<IPointerClickHandler>();
                    var button = words[0] == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right;
                    if (handlers.Length > 0)
                        Engine.Frame(() => { foreach (var h in handlers) h.OnPointerClick(new PointerEventData { button = button }); });
                    else
                    {
                        Input.Press(KeyCode.Mouse0);
                        Engine.Frame(() => target.SendMessage("OnMouseDown"));
                    }
                    break;
                case "hover" when words.Count <= 2:
                    var next = words.Count == 2 ? Find(words[1]) : null;
                    if (words.Count == 2 && next == null) return;
                    Engine.Frame(() => Hover(next));
                    break;
                case "call" when words.Count is 3 or 4:
                    var obj = Find(words[1]);
                    if (obj != null) Engine.Frame(() => Call(obj, words[2], words.Skip(3).ToArray()));
                    break;
                case "wait" when words.Count == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
                    break;
                case "look":
                    Console.Out.Write(Look());
                    break;
                case "quit":
                    Close();
                    break;
                default:
                    Console.Out.WriteLine("unknown command: " + line);
                    break;
            }
        }

        // Closing the window: the game gets OnApplicationQuit.
        public void Close()
        {
            if (Closed) return;
            Application.Quit();
            Engine.Frame();
        }

        // NAME is an active GameObject's name; NAME#2 is the second active one of that name.
        static GameObject Find(string name)
        {
            var m = Regex.Match(name, "^(.*)#(\\d+)$");
            int nth = m.Success ? int.Parse(m.Groups[2].Value) : 1;
            var found = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == (m.Success ? m.Groups[1].Value : name)).Skip(nth - 1).FirstOrDefault();
            if (found == null) Console.Out.WriteLine("no active object " + name);
            return found;
        }

        void Hover(GameObject next)
        {
            if (hovered != null)
            {
                hovered.SendMessage("OnMouseExit");
                foreach (var h in hovered.GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData());
            }
            hovered = next;
            if (next == null) return;
            next.SendMessage("OnMouseOver");
            foreach (var h in next.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData());
        }

        static void Call(GameObject obj, string methodName, string[] args)
        {
            foreach (var component in obj.GetComponents<MonoBehaviour>())
            {
                var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method == null) continue;
                var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                method.Invoke(component, values);
                return;
            }
            Console.Out.WriteLine("no public method " + methodName + " on " + obj.name);
        }

        // The screen: the view, the open panels and how many item slots each slot container shows, every visible Text,
        // the board on the map, the fighters in battle.
        public static string Look()
        {
            var screen = new StringBuilder();
            screen.AppendLine("view: " + CameraMovement.GetState());
            var manager = GameObject.Find("UI Manager").transform;
            var panels = manager.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
            screen.AppendLine("panels: " + string.Join(", ", panels.Select(t => t.name)));
            foreach (var panel in panels)
                foreach (var container in panel.Cast<Transform>().Where(t => t.name.EndsWith("SlotContainer")))
                    screen.AppendLine(panel.name + " " + container.name + ": " + container.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
                screen.AppendLine(text.name + ": " + text.text.Replace(Environment.NewLine, " | "));
            var board = GameObject.Find("Board");
            if (CameraMovement.GetState() == "Map" && board != null) screen.Append(Board(board.transform));
            foreach (var fighter in UnityEngine.Object.FindObjectsOfType<CharacterBattle>())
                screen.AppendLine(fighter.name + " " + fighter.stats.GetName() + " HP " + fighter.GetHealthSystem()
                    + (fighter.transform.Find("SelectionCircle").gameObject.activeSelf ? " *" : ""));
            return screen.ToString();
        }

        static string Board(Transform board)
        {
            var cells = new Dictionary<(int, int), char>();
            int rank(char c) => "@E#fx.".IndexOf(c);
            void put(Vector3 p, char c)
            {
                var key = (Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y));
                if (!cells.TryGetValue(key, out var old) || rank(c) < rank(old)) cells[key] = c;
            }
            foreach (Transform tile in board)
            {
                if (!tile.gameObject.activeInHierarchy) continue;
                var box = tile.GetComponent<BoxCollider2D>();
                char c = tile.GetComponent<Enemy>() != null ? 'E' : tile.tag == "Food" ? 'f' : tile.tag == "Exit" ? 'x' : box != null && !box.isTrigger ? '#' : '.';
                put(tile.position, c);
            }
            put(GameObject.FindGameObjectWithTag("Player").transform.position, '@');
            var sb = new StringBuilder();
            int minX = cells.Keys.Min(k => k.Item1), maxX = cells.Keys.Max(k => k.Item1);
            for (int y = cells.Keys.Max(k => k.Item2); y >= cells.Keys.Min(k => k.Item2); y--)
            {
                for (int x = minX; x <= maxX; x++) sb.Append(cells.TryGetValue((x, y), out var c) ? c : ' ');
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}

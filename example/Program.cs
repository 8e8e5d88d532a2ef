// The host: it plays Unity's part and no more. It makes the first scene (a Main Camera and the GameManager), runs
// frames in real time at Application.targetFrameRate, prints the log, and reads the player's actions from standard
// input, one a line:
//   Object.Method [argument]   a tap on a button wired to that method
//   bag ITEM                   a tap on the bag slot that shows ITEM
//   pick ITEM                  a tap on the level's pickup that holds ITEM
//   key Escape                 a key pressed for one frame
//   pause / resume             the phone sends the game to the background and back
//   wait N                     N seconds pass before the next line is read
//   look                       what the screen shows
// It ends on Application.Quit or at the end of its input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BRAVOLIO;
using UnityEngine;
using UnityEngine.UI;

bool quit = false;
Application.quitting += () => quit = true;

GameObject camera = new GameObject("Main Camera");
camera.tag = "MainCamera";
camera.AddComponent<Camera>();
new GameObject("GameManager").AddComponent<GameManager>();

ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
bool endOfInput = false;
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
    endOfInput = true;
}) { IsBackground = true }.Start();

Stopwatch clock = Stopwatch.StartNew();
double nextFrame = 0, waitUntil = 0;
KeyCode[] keys = new KeyCode[0];
while (!quit)
{
    if (clock.Elapsed.TotalSeconds >= waitUntil)
    {
        if (lines.TryDequeue(out string line))
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            string argument = words.Length > 1 ? words[1].Trim() : null;
            if (command == "") { }
            else if (command == "key") keys = new[] { Enum.Parse<KeyCode>(argument) };
            else if (command == "pause" || command == "resume") Pause(command == "pause");
            else if (command == "wait") waitUntil = clock.Elapsed.TotalSeconds + double.Parse(argument, CultureInfo.InvariantCulture);
            else if (command == "look") Look();
            else if (command == "bag") TapBagItem(argument);
            else if (command == "pick") Pick(argument);
            else Tap(command, argument);
        }
        else if (endOfInput)
        {
            break;
        }
    }
    int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
    Engine.Step(1f / fps, keys);
    keys = new KeyCode[0];
    nextFrame += 1.0 / fps;
    double sleep = nextFrame - clock.Elapsed.TotalSeconds;
    if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
}

void Tap(string target, string argument)
{
    int dot = target.LastIndexOf('.');
    GameObject go = dot > 0 ? GameObject.Find(target.Substring(0, dot)) : null;
    if (go == null)
    {
        Console.WriteLine("> nothing to tap: " + target);
        return;
    }
    string method = target.Substring(dot + 1);
    if (argument == null) go.SendMessage(method);
    else if (int.TryParse(argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) go.SendMessage(method, i);
    else if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) go.SendMessage(method, f);
    else go.SendMessage(method, argument);
}

// The bag window while it is shown, else null.
Window_Bag ShownBag() => GameObject.Find("Window_Bag")?.GetComponent<Window_Bag>();

// The bag's slots in the order they are shown, each with the item it holds.
BagItem[] BagItems(Window_Bag bag)
{
    return bag.m_VerticalTrans.Cast<Transform>().Select(t => t.GetComponent<BagItem>()).Where(i => i != null && i.gameObject.activeSelf && i.m_Info != null).ToArray();
}

void TapBagItem(string item)
{
    Window_Bag bag = ShownBag();
    BagItem slot = bag == null ? null : BagItems(bag).FirstOrDefault(i => i.m_Info.m_ItemName == item);
    if (slot == null) Console.WriteLine("> nothing to tap: " + item);
    else slot.SendMessage("Btn_ItemClick");
}

// The blank level holds no pickup of its own, so this does what a pickup does: the item panel opens.
void Pick(string item)
{
    Window_Bag bag = ShownBag();
    if (bag == null)
    {
        Console.WriteLine("> nothing to tap: " + item);
        return;
    }
    try
    {
        bag.PopAddItem(item);
    }
    catch (Exception e)
    {
        UnityEngine.Debug.LogException(e);
    }
}

void Pause(bool paused)
{
    foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
    {
        if (mb.GetType().GetMethod("OnApplicationPause", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
        {
            mb.SendMessage("OnApplicationPause", paused);
        }
    }
}

void Look()
{
    GameObject root = GameObject.Find("UIRoot");
    if (root == null) return;
    foreach (Transform child in root.transform)
    {
        if (!child.gameObject.activeSelf) continue;
        var names = child.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => Regex.Replace(t.name, @"\[\d+\]$", "[]"));
        Console.WriteLine("> " + child.name + ": " + string.Join(", ", names.GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key.Replace("[]", "[" + g.Count() + "]") : g.Key)));
    }
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
    {
        if (text.isActiveAndEnabled && text.text != "" && text.transform.root == root.transform) Console.WriteLine("> \"" + text.text + "\" (" + text.name + ")");
    }
    Window_Bag bag = ShownBag();
    if (bag != null) Console.WriteLine("> bag: " + string.Join(", ", BagItems(bag).Select(i => i.m_Info.m_ItemName)));
}

// The console host: does what Unity and the boot scene do. It creates the boot object with the
// framework's GameManager, then reads one command a line and runs frames at a fixed 1/60 s.
using System;
using System.IO;
using System.Linq;
using System.Text;
using CaltaDex;
using CaltaDex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Every frame advances by this fixed step. "wait 0.5" runs frames until the summed time
		/// reaches 0.5, about 30 of them, plus the one frame that follows every command.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		public static int Main(string[] args)
		{
			Console.OutputEncoding = Encoding.UTF8;
			bool debug = args.Contains("--debug");
			int dataIndex = Array.IndexOf(args, "--data");
			// A "--data" with nothing after it is ignored. The path given is made absolute before
			// use.
			if (dataIndex >= 0 && dataIndex + 1 < args.Length)
			{
				Application.persistentDataPath = Path.GetFullPath(args[dataIndex + 1]);
			}
			// Boot runs before any input is read, so the first command already sees the scene that
			// started.
			Boot(debug);
			string line;
			// Reading stops at the end of input, or when Run returns false on quit or on an
			// application quit request.
			while ((line = Console.ReadLine()) != null && Run(line, Console.Out))
			{
			}
			return 0;
		}

		// The boot scene: one object carrying GameManager, whose Start brings up the rest.
		public static void Boot(bool debug)
		{
			StatusManager.gameMode = debug ? StatusManager.GameMode.Debug : StatusManager.GameMode.Release;
			new GameObject("GameManager").AddComponent<GameManager>();
			// This one frame lets the boot object start up before the first command arrives.
			PlayerLoop.RunFrame(FrameTime);
		}

		// Runs one command, then one frame. False on quit.
		public static bool Run(string line, TextWriter output)
		{
			// The line splits into at most two parts, the command and the rest, so an object path
			// argument may contain spaces.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "quit":
					return false;
				case "show":
					Show(output);
					break;
				case "click":
				case "enter":
				case "exit":
					GameObject target = GameObject.Find(arg);
					if (target == null)
					{
						// After this notice, the switch still falls through to the frame at the
						// end of Run.
						output.WriteLine("no active object " + arg);
						break;
					}
					if (words[0] == "click") EventSystem.Click(target);
					else if (words[0] == "enter") EventSystem.Enter(target);
					else EventSystem.Exit(target);
					break;
				case "key":
					KeyCode key;
					// Parsing ignores case, so "key escape" matches Escape.
					if (Enum.TryParse(arg, true, out key)) Input.PressKey(key);
					else output.WriteLine("no key " + arg);
					break;
				case "mouse":
					Input.PressMouse(0);
					break;
				case "wait":
					float seconds;
					// If the text cannot be parsed, TryParse leaves seconds at 0 and no extra
					// frames run. Invariant culture reads "0.5" the same on every system.
					float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
					for (float t = 0; t < seconds; t += FrameTime) PlayerLoop.RunFrame(FrameTime);
					break;
				default:
					output.WriteLine("unknown command " + words[0]);
					break;
			}
			// Every command, including show and unknown ones, is followed by exactly one frame.
			PlayerLoop.RunFrame(FrameTime);
			return !Application.quitRequested;
		}

		// Prints the open scenes, every active object with what it shows, and the playing BGM.
		public static void Show(TextWriter output)
		{
			output.WriteLine("scenes: " + string.Join(", ", CaltaDex.AdvSystem.SceneManager.Instance.OpenScenes.Select(s => s.GetType().Name)));
			foreach (GameObject root in GameObject.GetRootObjects())
			{
				ShowObject(root.transform, "", output);
			}
			output.WriteLine("bgm: " + AudioManager.Instance.PlayingBgm);
			output.WriteLine("---");
		}

		private static void ShowObject(Transform node, string path, TextWriter output)
		{
			GameObject obj = node.gameObject;
			// An inactive object is skipped together with all its children.
			if (!obj.activeSelf) return;
			path = path.Length == 0 ? obj.name : path + "/" + obj.name;
			StringBuilder line = new StringBuilder(path);
			TextMeshProUGUI text = obj.GetComponent<TextMeshProUGUI>();
			// Newlines are escaped so that each object stays on one output line.
			if (text != null && text.text.Length > 0) line.Append("  \"" + text.text.Replace("\n", "\\n") + "\"");
			Image image = obj.GetComponent<Image>();
			if (image != null && image.sprite != null) line.Append("  [" + image.sprite.name + "]");
			// The fill is shown only below 1. For example, 0.456 prints as "fill=0.46".
			if (image != null && image.fillAmount < 1f) line.Append("  fill=" + image.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
			ButtonController button = obj.GetComponent<ButtonController>();
			if (button != null) line.Append(button.IsInteractive ? "  (button)" : "  (button, off)");
			output.WriteLine(line.ToString());
			for (int i = 0; i < node.childCount; i++)
			{
				ShowObject(node.GetChild(i), path, output);
			}
		}
	}
}

/*
 * Holds the loaded scenario as trimmed lines, with its file name and a current-line index that the
 * adventure scene advances and the saves store. Load reads a scenario resource by file name
 * without its extension, and can start at a ":label" line. Order takes the name between the
 * backslash and the opening parenthesis (or the whole rest of the line) and calls the handler for
 * that name in a static table, passing it the whole line. GetScenarioFiles and FindLabelFile scan
 * the scenario folder on disk, not the loaded resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaltaDex.System;
using Labyrinth;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Reads the scenario line by line: ":label" marks a label, "\name(args)" is a command, any
	/// other line is a message.
	/// </summary>
	public class ScriptParser
	{
		// コマンド名 (the prefix its handler strips, after '\') -> GameOrderAnalysis の処理 (or one below)
		private static readonly Dictionary<string, Action<string>> orders = new Dictionary<string, Action<string>>
		{
			{ "GAMEDIFFICULTY", line => GameOrderAnalysis.Instance.SetGameDifficulty(line) },
			{ "maxSkillslot", line => GameOrderAnalysis.Instance.SkillSlot(line) },
			{ "maxItemslot", line => GameOrderAnalysis.Instance.ItemSlot(line) },
			{ "getSkill", line => GameOrderAnalysis.Instance.GetSkill(line) },
			{ "lostTargetSkill", line => GameOrderAnalysis.Instance.LostTargetSkill(line) },
			{ "getItem", line => GameOrderAnalysis.Instance.GetItem(line) },
			{ "lostTargetItem", line => GameOrderAnalysis.Instance.LostTargetItem(line) },
			{ "maxHp", line => GameOrderAnalysis.Instance.MaxHp(line) },
			{ "currentHp", line => GameOrderAnalysis.Instance.CurrentHp(line) },
			{ "maxAp", line => GameOrderAnalysis.Instance.MaxAp(line) },
			{ "startAp", line => GameOrderAnalysis.Instance.StartAp(line) },
			{ "earnperturnAp", line => GameOrderAnalysis.Instance.EarnperturnAp(line) },
			{ "currentAp", line => GameOrderAnalysis.Instance.CurrentAp(line) },
			{ "maxFood", line => GameOrderAnalysis.Instance.MaxFood(line) },
			{ "currentFood", line => GameOrderAnalysis.Instance.CurrentFood(line) },
			{ "chaosGauge", line => GameOrderAnalysis.Instance.ChaosGauge(line) },
			{ "atk", line => GameOrderAnalysis.Instance.Atk(line) },
			{ "def", line => GameOrderAnalysis.Instance.Def(line) },
			{ "cri", line => GameOrderAnalysis.Instance.Cri(line) },
			{ "avo", line => GameOrderAnalysis.Instance.Avo(line) },
			{ "FLOORSET", line => GameOrderAnalysis.Instance.SetFloor(line) },
			{ "BATTLE", line => GameOrderAnalysis.Instance.SetBattle(line) },
			{ "setIngame", SetIngame },
			// 引数なし
			{ "itemLost", line => GameOrderAnalysis.Instance.ItemLost() },
			{ "skillLost", line => GameOrderAnalysis.Instance.SkillLost() },
			{ "MAP", line => GameOrderAnalysis.Instance.SetMap() },
			{ "charaSelect", line => GameOrderAnalysis.Instance.SetCharaSelect() },
			{ "TITLE", line => ToTitle() },
		};

		// \setIngame("$name","value"): インゲーム変数を設定し、D変数を更新
		private static void SetIngame(string line)
		{
			// For example, \setIngame("$gold","10") gives "$gold" and "10". Every ')' and '"'
			// anywhere in the line is removed, and only the first two comma-separated parts are
			// used.
			string[] splitData = line.Replace("\\setIngame(", string.Empty).Replace(")", string.Empty).Replace("\"", string.Empty).Split(',');
			GlobalManager.Instance.UpdateIngame(splitData[0].Trim(), splitData[1].Trim());
			// Called after each ingame update so the D variables follow the new value.
			MapListManager.Instance.SetD_VariableValue();
		}

		// \TITLE: ゲームを終えてタイトルへ
		private static void ToTitle()
		{
			// Cleared so that, if the adventure later reaches the end of a file, it goes to the
			// title and not the map.
			StatusManager.isSceneFromGame = false;
			// The adventure's graphics outlive its scene, so they are removed before the title
			// opens.
			GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
			SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TitleSceneController());
		}

		// 読み込み中のファイル名
		public string fileName = string.Empty;

		// ファイルの行
		public List<string> lines = new List<string>();

		// 現在の行
		public int nowCurrentNum;

		// シナリオファイルのパス (名前順)
		public static string[] GetScenarioFiles()
		{
			// Ordinal sorting gives the same order on every machine; for example "B.snr" comes
			// before "a.snr".
			return Directory.GetFiles(Path.Combine(Resources.RootPath, "scenario"), "*.snr").OrderBy(x => x, StringComparer.Ordinal).ToArray();
		}

		// ":label" の行を持つシナリオファイルのパス (none: empty)
		public static string FindLabelFile(string label)
		{
			foreach (string path in GetScenarioFiles())
			{
				// Trimmed lines are compared, so a label line with spaces around it still matches.
				// The first file in name order wins.
				if (File.ReadLines(path).Any(x => x.Trim() == ":" + label))
				{
					return path;
				}
			}
			// When no file has the label, an error is logged and the empty path is returned.
			Debug.LogError("No scenario file holds the label " + label);
			return string.Empty;
		}

		// ファイルを読み込み、label があればその行から (no file: nothing to run)
		public void Load(string file, string label)
		{
			// These fields are reset before the empty-name check, so an empty name leaves no lines
			// and index 0, and there is nothing to run.
			fileName = file;
			lines = new List<string>();
			nowCurrentNum = 0;
			if (fileName.Length == 0)
			{
				return;
			}
			// The resource name drops the folder and extension, so "chapter1.snr" becomes
			// "scenario/chapter1". Trimming each line also removes the '\r' of CRLF files.
			lines = Resources.Load<TextAsset>("scenario/" + Path.GetFileNameWithoutExtension(fileName)).text.Split('\n').Select(x => x.Trim()).ToList();
			if (!string.IsNullOrEmpty(label))
			{
				// The index points at the label line itself. The adventure skips ':' lines, so
				// running starts right after it.
				nowCurrentNum = lines.IndexOf(":" + label);
			}
		}

		// コマンド行を実行
		public void Order(string line)
		{
			int paren = line.IndexOf('(');
			// For example, "\maxHp(30)" looks up "maxHp" and "\MAP" looks up "MAP". A name that is
			// not in the table makes the dictionary indexer throw.
			orders[(paren < 0 ? line.Substring(1) : line.Substring(1, paren - 1)).Trim()](line);
		}
	}
}

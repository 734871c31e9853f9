// Stand-in for the I2 Localization plug-in's LocalizationManager (I2.Loc), plain: the game hands
// it its translation table as CSV (Key,Language1,Language2,... one term a line, cells may be
// quoted), and setting CurrentLanguage re-applies every Localize component.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>> ();
		static readonly List<Localize> components = new List<Localize> ();
		static string currentLanguage;

		public static string CurrentLanguage
		{
			get { return currentLanguage; }
			// Any value is stored here, even a language the table lacks, after which every
			// translation is null; I2 switches only to a language it supports.
			set { currentLanguage = value; LocalizeAll (); }
		}

		public static bool HasLanguage (string language)
		{
			return language != null && languages.ContainsKey (language);
		}

		// The device's language by its English name ("English", "Indonesian", ...).
		public static string GetCurrentDeviceLanguage ()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			while (!culture.IsNeutralCulture && !culture.Equals (CultureInfo.InvariantCulture))
				culture = culture.Parent;
			return culture.EnglishName;
		}

		// null when the current language has no text for the term.
		public static string GetTranslation (string Term)
		{
			Dictionary<string, string> terms;
			string text;
			if (Term == null || currentLanguage == null || !languages.TryGetValue (currentLanguage, out terms))
				return null;
			return terms.TryGetValue (Term, out text) && text.Length > 0 ? text : null;
		}

		public static void LocalizeAll ()
		{
			components.RemoveAll (c => c == null);
			for (int i = 0; i < components.Count; i++)
				components [i].OnLocalize ();
		}

		public static void ImportCSV (string csv)
		{
			string[] lines = csv.TrimStart ('\uFEFF').Replace ("\r", "").Split ('\n');
			List<string> header = SplitLine (lines [0]);
			for (int l = 1; l < lines.Length; l++)
			{
				List<string> cells = SplitLine (lines [l]);
				if (cells [0].Length == 0)
					continue;
				for (int c = 1; c < header.Count && c < cells.Count; c++)
				{
					Dictionary<string, string> terms;
					if (!languages.TryGetValue (header [c], out terms))
						languages [header [c]] = terms = new Dictionary<string, string> ();
					terms [cells [0]] = cells [c];
				}
			}
		}

		static List<string> SplitLine (string line)
		{
			List<string> cells = new List<string> ();
			StringBuilder cell = new StringBuilder ();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char ch = line [i];
				if (quoted && ch == '"' && i + 1 < line.Length && line [i + 1] == '"')
				{
					cell.Append ('"');
					i++;
				}
				else if (ch == '"')
					quoted = !quoted;
				else if (ch == ',' && !quoted)
				{
					cells.Add (cell.ToString ());
					cell.Clear ();
				}
				else
					cell.Append (ch);
			}
			cells.Add (cell.ToString ());
			return cells;
		}

		internal static void Register (Localize localize)
		{
			components.Add (localize);
		}
	}
}

/*
 * Loads user-interface text from INI files in a "langs" folder, relative to the working directory,
 * and chooses which language to show. AvailableLangs scans that folder once and caches a map from
 * language code to display name. The current language is taken from the saved setting, then from
 * the thread culture or its parent culture, and finally defaults to English. Translate lazily
 * loads and caches the English data and the current language's data. It looks a key up in the
 * current language, then in English. Setting Current saves the new choice and drops the cached
 * current data, so the next Translate call reloads it.
 */
using IniParser;
using IniParser.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Common.Client {
	public class Lang : IComparable {

		/// <summary>
		/// Built on the first read of AvailableLangs and never rebuilt, so language files added
		/// after that read are not picked up.
		/// </summary>
		private static Dictionary<string, Lang> _langs;

		private static IniData _defaultData;
		private static IniData _langData;
		
		public static Dictionary<string, Lang> AvailableLangs {
			get {
				if (_langs == null) {
					// Codes match whatever their case: "fr-ca" from a file name is the culture "fr-CA".
					_langs = new Dictionary<string, Lang>(StringComparer.OrdinalIgnoreCase);
					if (Directory.Exists("langs")) {
						foreach (var file in Directory.GetFiles("langs", "lang.*.ini")) {
							try {
								// Captures the code from the path; for example
								// "langs\lang.fr-ca.ini" yields "fr-ca".
								Regex regex = new Regex("lang\\.([a-zA-Z\\-]+)\\.ini");
								string langCode = regex.Match(file).Groups[1].Value;
								string langName = "";

								if ("zh-tw".Equals(langCode, StringComparison.CurrentCultureIgnoreCase)) {
									langName = "繁体中文";
								} else if ("zh-cn".Equals(langCode, StringComparison.CurrentCultureIgnoreCase)) {
									langName = "简体中文";
								} else {
									langName = CultureInfo.GetCultureInfoByIetfLanguageTag(langCode).NativeName;
									// Capitalises only the first letter of the culture's native
									// name, so "français" becomes "Français".
									langName = char.ToUpper(langName[0]) + langName.Substring(1);
								}
								// Add throws on a code that is already present, compared without
								// regard to case, and the empty catch skips that file. An unknown
								// culture tag is skipped the same way.
								_langs.Add(langCode, new Lang(langName, langCode));
							} catch { }
						}
					}
				}
				return _langs;
			}
		}

		public static string Current {
			get {
				return _getCurrentLang();
			}
			set {
				Settings.GlobalSettings.Lang = value;
				_langData = null;
			}
		}

		public string Name;
		public string Code;

		private Lang(string name, string code) {
			this.Name = name;
			this.Code = code;
		}

		private static string _getCurrentLang() {
			string lang = Settings.GlobalSettings.Lang;
			// Example: the setting is empty and the culture is "fr-CA" with no matching file, but
			// its parent "fr" has one, so "fr" is chosen.
			if (string.IsNullOrEmpty(lang) || !AvailableLangs.ContainsKey(lang)) {
				lang = Thread.CurrentThread.CurrentCulture.IetfLanguageTag;
				if (!AvailableLangs.ContainsKey(lang) && Thread.CurrentThread.CurrentCulture.Parent != null) {
					lang = Thread.CurrentThread.CurrentCulture.Parent.IetfLanguageTag;
				}
			}
			if (!AvailableLangs.ContainsKey(lang)) {
				lang = _getDefaultLang();
			}
			// The code as the file names it, so that its file is found.
			return AvailableLangs.TryGetValue(lang, out Lang found) ? found.Code : lang;
		}

		private static string _getDefaultLang() {
			return "en";
		}

		/// <summary>
		/// Falls back to the English file, then to empty data, so Translate always gets an IniData
		/// object even when no file exists.
		/// </summary>
		private static IniData _getData(string isoLanguageName) {
			var filePath = Path.Combine("langs", "lang." + isoLanguageName + ".ini");
			if (!File.Exists(filePath)) {
				filePath = Path.Combine("langs", "lang.en.ini");
				if (!File.Exists(filePath)) {
					return new IniData();
				}
			}
			var parser = new FileIniDataParser();
			return parser.ReadFile(filePath);
		}

		public static string Translate(string section, string name) {
			if (_defaultData == null) {
				_defaultData = _getData(_getDefaultLang());
			}

			// Reset to null by the Current setter, so a change of language takes effect on the
			// next lookup.
			if (_langData == null) {
				_langData = _getData(_getCurrentLang());
			}

			// When neither file has the key, the key itself is shown in upper case; for example, a
			// missing "Connect" is displayed as "CONNECT".
			string text = name.ToUpper();
			if (_langData[section] != null && _langData[section][name] != null) {
				text = _langData[section][name];
			} else if (_defaultData[section] != null && _defaultData[section][name] != null) {
				text = _defaultData[section][name];
			}
			// INI values cannot easily hold these characters, so the files use placeholders that
			// are expanded here into a space and a CRLF line break.
			return text.Replace("%SPACE%", " ").Replace("%NEWLINE%", "\r\n");
		}

		public override string ToString() {
			return Name;
		}
		
		/// <summary>
		/// Orders languages by display name using the current culture's string comparison;
		/// comparing with anything other than a Lang throws.
		/// </summary>
		public int CompareTo(Object obj) {
			if (!(obj is Lang)) {
				throw new ArgumentException();
			}
			return this.Name.CompareTo(((Lang)obj).Name);
		}

	}
}

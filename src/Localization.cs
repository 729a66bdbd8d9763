/*
 * Loads localized text from an Android-style strings XML resource at Awake. The language comes
 * from forceLanguage or else the system language, is mapped to a two-letter code, and picks the
 * folder "values-<code>"; if that resource is missing, the language-free "values" folder is used.
 * Each string element becomes a TextStrings entry and each string-array element becomes an
 * ArrayStrings list, keyed by the element's first attribute. The first instance registers itself
 * as Instance, and later ones log a warning and destroy their object.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Localization : MonoBehaviour {
	public static Localization Instance;
	public string LocalizationPath = "Localization/values";
	public string LocalizationFile = "strings";
	public string forceLanguage = string.Empty;

	/// <summary>
	/// Filled only in Awake; the setters are private so outside code can only read.
	/// </summary>
	private Dictionary<string, string> _TextStrings = new Dictionary<string, string>();
	private Dictionary<string, List<string>> _ArrayStrings = new Dictionary<string, List<string>>();

	public Dictionary<string, string> TextStrings { 
		get { return _TextStrings; }
		private set { _TextStrings = value; }
	}
	public Dictionary<string, List<string>> ArrayStrings { 
		get { return _ArrayStrings; }
		private set { _ArrayStrings = value; }
	}

	void Awake() {

		 
		if (!Instance) 
		    Instance = this;
		else {
		    Debug.LogWarning("You have multiple Localization scripts in your scene!");
		    Destroy(this.gameObject);
		}
		
		// An empty forceLanguage falls back to the system language enum name, for example
		// "French".
		string currentLanguage = forceLanguage != string.Empty ? forceLanguage : Application.systemLanguage.ToString();
		// ---------------------------------------

		string isoCode = GetISOLanguage(currentLanguage);

		// For French this loads "Localization/values-fr/strings".
		TextAsset xmlRawFile = (TextAsset)Resources.Load(LocalizationPath + "-" + isoCode + "/" + LocalizationFile, typeof(TextAsset));

		if (!xmlRawFile) {
			// Used when no language-specific file exists, which includes every language the
			// mapping leaves unlisted.
			xmlRawFile = (TextAsset)Resources.Load(LocalizationPath + "/" + LocalizationFile, typeof(TextAsset));
		}
		
		XmlDocument xmlDoc = new XmlDocument();
		// The chosen resource must exist, as its text is read without a null check.
		xmlDoc.LoadXml(xmlRawFile.text);

		// ---------------------------------------

				XmlNodeList textXmlNodeList = xmlDoc.GetElementsByTagName("string");
				XmlNodeList arrayXmlNodeList = xmlDoc.GetElementsByTagName("string-array");

				foreach (XmlNode entryNode in textXmlNodeList) {
					// The key is the first attribute, whatever its name; Dictionary.Add throws if
					// two entries share a key.
					TextStrings.Add(entryNode.Attributes[0].Value, UnescapeString(entryNode.InnerText.Trim()));
				}

				foreach (XmlNode arrayXmlNode in arrayXmlNodeList) {
					XmlNodeList entryNodeList = arrayXmlNode.ChildNodes;
					List<string> tempArray = new List<string>();

					// Every child node becomes an array item, in document order.
					foreach (XmlNode entryNode in entryNodeList) {
						tempArray.Add(UnescapeString(entryNode.InnerText.Trim()));
					}

					ArrayStrings.Add(arrayXmlNode.Attributes[0].Value, tempArray);
				}
		// ---------------------------------------
	}
	
	
	// Keeping code short...
	string UnescapeString(string input)
	{
		// Escape sequences are turned back into characters before "%26" becomes "&", so "A%26B\\n"
		// yields "A&B" followed by a newline.
		return System.Text.RegularExpressions.Regex.Unescape(input).Replace("%26", "&");
	}

	string GetISOLanguage(string Language) {
		// Matching is case-insensitive because the name is lowercased first.
		switch (Language.ToLower()) {
			case "afrikaans":
				return "af";
			case "arabic":
				return "ar";
			case "basque":
				return "eu";
			case "belarusian":
				return "be";
			case "bulgarian":
				return "bg";
			case "catalan":
				return "ca";
			case "chinese":
				return "zh";
			case "czech":
				return "cs";
			case "danish":
				return "da";
			case "dutch":
				return "nl";
			case "english":
				return "en";
			case "estonian":
				return "et";
			case "faroese":
				return "fo";
			case "finnish":
				return "fi";
			case "french":
				return "fr";
			case "german":
				return "de";
			case "greek":
				return "el";
			case "hebrew":
				return "he";
			case "icelandic":
				return "is";
			case "indonesian":
				return "id";
			case "italian":
				return "it";
			case "japanese":
				return "ja";
			case "korean":
				return "ko";
			case "latvian":
				return "lv";
			case "lithuanian":
				return "lt";
			case "norwegian":
				// Norwegian maps to "nb" rather than "no".
				return "nb";
			case "polish":
				return "pl";
			case "portuguese":
				return "pt";
			case "romanian":
				return "ro";
			case "russian":
				return "ru";
			case "serbocroatian":
				// Languages without a mapped code return an empty string, as do "unknown" and the
				// default case.
				return "";
			case "slovak":
				return "sk";
			case "slovenian":
				return "sl";
			case "spanish":
				return "es";
			case "swedish":
				return "sv";
			case "thai":
				return "th";
			case "turkish":
				return "tr";
			case "ukrainian":
				return "uk";
			case "vietnamese":
				return "vi";
			case "unknown":
				return "";
			case "hungarian":
				return "hu";
			default:
				return "";
		}
	}
}

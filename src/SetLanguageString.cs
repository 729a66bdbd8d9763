/*
 * Fills the GUIText or TextMesh on this object with the Localization string stored under
 * LocalizationName, optionally upper-cased. Awake picks the component with isMesh, and Start reads
 * it.
 */
using UnityEngine;

// Sets GUI text using the appropriate language string
public class SetLanguageString : MonoBehaviour {

	public string LocalizationName;
	public bool isMesh = false;
	public bool forceUpper=false;
	
	// Private variables
	private GUIText Text;
	private TextMesh Mesh;
	
	void Awake() {
		if (!isMesh) {
		  	Text = GetComponent<GUIText>();
		} else {
		    Mesh = GetComponent<TextMesh>();
		}
	}
	
	void Start () {
		if (!Text && !Mesh) {
			Debug.LogWarning("Text object was not found!");
			return;
		}
		
		// Localization.Instance must be ready by Start, and an unknown key leaves the existing
		// text untouched with no warning.
		if (Localization.Instance.TextStrings.ContainsKey(LocalizationName)) {
			if (!isMesh) {
				Text.text = Localization.Instance.TextStrings[LocalizationName];
				if (forceUpper) {
					Text.text = Text.text.ToUpper();
				}
			} else {
				Mesh.text = Localization.Instance.TextStrings[LocalizationName];
				if (forceUpper) {
					Mesh.text = Mesh.text.ToUpper();
				}
			}
		}
	}
}

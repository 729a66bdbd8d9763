using UnityEngine;


// Sets GUI text using the appropriate language string from the array string

public class SetLanguageArrayString : MonoBehaviour {

	public string LocalizationName;
	public int ArrayKey;
	
	/// <summary>
	/// Picks TextMesh over GUIText. It is read only in Awake, so changing it later has no effect.
	/// </summary>
	public bool isMesh=false;
	public bool isNumber=false;
	
	// Private variables
	private GUIText Text;
	private TextMesh Mesh;
	
	void Awake() {
		if (isMesh ==false) {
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
		
		// An unknown LocalizationName leaves the text as it was.
		if (Localization.Instance.ArrayStrings.ContainsKey(LocalizationName)) {
			
			if (isMesh ==false) {
				
				if (isNumber == false) {
					Text.text = Localization.Instance.ArrayStrings[LocalizationName][ArrayKey];
				} else {
					// Each decimal digit of ArrayKey picks an entry, so 305 joins entries 3, 0 and
					// 5. A minus sign does not parse, so ArrayKey must not be negative. The result
					// is appended after any existing text.
					string ArrayString = ArrayKey.ToString(); //Turn the number int into a string
					for(int i = 0; i < ArrayString.Length; i++){ //Get each letter from the string and see if it needs to be localized
						Text.text += Localization.Instance.ArrayStrings[LocalizationName][System.Int32.Parse(ArrayString[i].ToString())];
					}
				
				}
				
			} else {
			
				if (isNumber == false) {
					Mesh.text = Localization.Instance.ArrayStrings[LocalizationName][ArrayKey];
				} else {
					// Same digit mapping as the GUIText branch.
					string ArrayString = ArrayKey.ToString(); //Turn the number int into a string
					for(int i = 0; i < ArrayString.Length; i++){ //Get each letter from the string and see if it needs to be localized
						Mesh.text += Localization.Instance.ArrayStrings[LocalizationName][System.Int32.Parse(ArrayString[i].ToString())];
					}
				
				}
			}
		}
	}
}

using UnityEngine;
using System;

[RequireComponent(typeof(TextMesh))]
public class MooSubText : MonoBehaviour {

	public TextMesh mainMesh;
	public TextMesh subMesh;
	public GameObject backPanel;
	
	string _text;
	/// <summary>
	/// Some text we might want to auto wrap
	/// </summary>
	public string text 
	{
		get 
		{
			// setting of the text refernec and meshes
			if(mainMesh == null)
				findSubParts();
			
			// then it's time to get the text
			if(_text != null && _text != string.Empty)
				return _text;
			else if(mainMesh != null)
				return mainMesh.text;

			return "not initialised";
		}
		
		set
		{
			// Set the meshes
			if(mainMesh == null)
				findSubParts();
			
			// set the text
			_text = value;
			if(mainMesh)
				mainMesh.text = _text;
			
			// remove all the tags
			if(subMesh)
				subMesh.text = System.Text.RegularExpressions.Regex.Replace(_text, "<.*?>", string.Empty);
			
			
			// Renderer bounds can't be set, so the panel is scaled and moved (keeping its depth) to
			// a copy grown round the sub mesh.
			if(backPanel && subMesh) {
				Bounds panel = backPanel.renderer.bounds;
				Vector3 size = panel.size;
				panel.Encapsulate(subMesh.renderer.bounds);
				// Scales by grown size over old size, e.g. a panel 2 wide grown to 3 scales x by
				// 1.5; the panel only ever grows.
				backPanel.transform.localScale = Vector3.Scale(backPanel.transform.localScale, new Vector3(panel.size.x / size.x, panel.size.y / size.y, 1));
				backPanel.transform.position = new Vector3(panel.center.x, panel.center.y, backPanel.transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// The wrap text, can be either linebreak (\n) seperated or autobreak 
	/// I figure it less error prone if we simply say 'wraptext' and only have to set the text
	/// </summary>
	public string wrapText 
	{
		get 
		{
			return text;	
		}
		
		set
		{
			// Wraps at 28 characters before assigning.
			text = ResolveTextSize(value, 28); 
		}
	}

	private string ResolveTextSize(string input, int lineLength) {
	
		// Splits on single spaces only; a word longer than a line stays whole on its own line.
		string[] chunks = input.Split(" "[0]);
	
		string retString = "";
		string currentLine = "";
		
		foreach(string chunk in chunks) {
			
			// The first line gets a leading space, removed by the final Substring; later lines
			// start with their word.
			string testLine = currentLine + " " + chunk;
		
			if(testLine.Length > lineLength) {
				retString += currentLine + "\n";	
				currentLine = chunk;
			}
			else {
				currentLine = testLine;	
			}
		}
		
		retString = retString + currentLine;
		
		// E.g. "aa bb" builds " aa bb" and returns "aa bb".
		return retString.Substring (1, retString.Length -1);
	}
	
	//-----------------------------------------------------------------------------------
	void findSubParts () 
	{
		// if we haven't set up our reference to the main mesh
		if(mainMesh == null)
		mainMesh = GetComponent<TextMesh>();
		
		// go through every child and set the last child with a textmesh to subMesh.
		// This is pretty run of the mill stuff but it's pretty low risk so it's not like we're 
		// build an airport control system
		if(subMesh == null)
			foreach(Transform t in transform) {
				// Only direct children are searched; the last one with a TextMesh wins.
				TextMesh tm = t.GetComponent<TextMesh>();
				if(tm!=null) {
					subMesh = tm;
				}
			}
		

		// do the same for the back panel :)
		if(backPanel == null)
			foreach(Transform t in transform) {
				// Name compared case-insensitively with "backpanel"; the last match wins.
				if(t.name.ToLower() == "backpanel") {
					backPanel = t.gameObject;
				}
			}
	}
	
	
	
	//-----------------------------------------------------------------------------------
	void Start () {
		findSubParts();	
	}
}

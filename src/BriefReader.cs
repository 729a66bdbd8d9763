/*
 * Fills the brief screen's title and brief text for a level from localized arrays, where level n
 * reads entry n-1.
 */
using UnityEngine;

public class BriefReader : MonoBehaviour
{
	public static BriefReader self;
	
	public GUIText titleText;
	public MooSubText briefText;
	
	public static void setValuesForLevel(int level)
	{
		self.titleText.text = Localization.Instance.ArrayStrings["level_names"][level - 1];
		self.briefText.wrapText = Localization.Instance.ArrayStrings["level_briefs"][level - 1];
	}
}

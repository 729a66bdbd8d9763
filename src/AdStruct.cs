/// <summary>
/// One advert slot as read from JSON, holding its slot id, active flag, link and image URLs, plus
/// further numeric and text values.
/// </summary>
public class AdStruct {
	public string slotid { get; set; }
	public bool active { get; set; }
	public string adurl { get; set; }
	public string imgurl { get; set; }
	public string hd { get; set; }
	public float x { get; set; }
	public float y { get; set; }
	public int updatetime { get; set; }
	
}

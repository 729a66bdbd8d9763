/*
 * JSON shape for an advert list: an id, advert slots and container ids.
 */
using System.Collections.Generic;

public class AdList {
	public int id_advert { get; set; }
	
	public List<AdStruct> slots { get; set; }
	public List<int> containers { get; set; }
}

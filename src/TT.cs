/*
 * Static helpers that build display strings. The colour functions wrap text in rich-text color
 * tags, price groups digits with the current culture's currency separator, and formatLargeCurrency
 * shortens a grouped price to a magnitude letter.
 */
using UnityEngine;
public class TT : MonoBehaviour {
	
	 public static string startTag = "<color=";
	 public static string endStartTag = ">";
	 public static string closeTag = "</color>";
	
	 /// <summary>
	 /// Each colour helper joins startTag, a hex colour, endStartTag, the text and closeTag, so
	 /// red("x") gives "&lt;color=#F83636&gt;x&lt;/color&gt;".
	 /// </summary>
	 public static string blue(string inString) {
	 	return startTag + "#DFC960" +endStartTag+ inString +closeTag;
	 }
	 public static string grey(string inString) {
	 	return startTag + "#666666" +endStartTag+ inString +closeTag;
	 }
	 public static string green(string inString) {
	 	return startTag + "#40EE40" +endStartTag+ inString +closeTag;
	 }
	 public static string red(string inString) {
	 	return startTag + "#F83636" +endStartTag+ inString +closeTag;
	 }
	
	 public static string price(int inVal) {
	 
	 		string groupSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator;
	 		 
	 		
	 		string inString = inVal.ToString();
	 		
	 		string outString = string.Empty;
	        // Walks the characters right to left, prepending each one. After every third
	        // character, if more remain, the separator is prepended too, so 1234567 with ","
	        // becomes "1,234,567".
	        for (int i = inString.Length - 1; i >= 0; i--)
	        {
	             outString= inString[i]+outString;
	             if ((inString.Length - i) % 3 == 0 && i > 0) {
	              outString= groupSep+outString;
	             }
	            
	        }
	         
	         return outString;
	        
	 	
	 }
	 
	 public static string formatDistance(float inVal) {
	 	string outString = string.Format("{0:##,###.#}",inVal);
		// Appends the culture's decimal separator and 0 when it is not present, so 12 gives "12.0".
		string decSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		if (outString.IndexOf(decSep) == -1) {
			outString += decSep + "0";
		}
		return outString;
	 }
	 
	
	 
	 public static string formatLargeCurrency(int inVal) {
	 	
	 		string outVal = price( inVal);
	 
	 		string groupSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator;
	 	
	 		string decSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
	 		
	 		char[] charSep = new char[1];
	 		charSep[0] = groupSep[0];
	 		
	 		// Splitting on the first character of the group separator gives one piece per group,
	 		// so with "," 1234567 splits into "1", "234" and "567".
	 		string[] splits = outVal.Split( charSep );
	 		
	 		if (splits.Length > 1) {
	 		
	 		//-- if there is a second split on blank space, add in decimal
	 		string outSt = splits[0];
	 			// Only the first digit of the second group becomes a decimal, and it is dropped
	 			// when it is 0: 1234567 gives "1.2" but 12000 gives "12".
	 			if (splits[1][0].ToString() != "0") {
	 			outSt += decSep+splits[1][0];
	 			}
	 		
	 		string sepVal = "bazillions";
	 		// The piece count picks the suffix, giving "1.2m" and "12k" above; counts past six
	 		// keep "bazillions".
	 		switch (splits.Length) {
	 		case 2:
	 		sepVal = "k";
	 		break;
	 		
	 		case 3:
	 		sepVal = "m";
	 		break;
	 		
	 		case 4:
	 		sepVal = "b";
	 		break;
	 		
	 		case 5:
	 		sepVal = "t";
	 		break;
	 		
	 		case 6:
	 		sepVal = "q";
	 		break;
	 		}
	 		
	 		
	 		outSt +=sepVal;	
	 		 
	 		
	         return outSt;
	 		} else {
	 		return outVal;
	 		}
	 	
	 }
	 
	 
	 public static void testNumberFormat() {
	 
	 }
		
} //end class

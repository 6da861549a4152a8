/*
 * Lays out a line of text from one prefab per character under a new empty GameObject. CreateText
 * walks the string and, for each character, uses GetPrefab for the resource path, GetOffset for a
 * small position nudge and GetLetterWidth for the advance. Lowercase letters are scaled to 0.7.
 * After layout, every glyph is shifted by half the total width.
 */
using UnityEngine;

public class IconTextCreator {
	
	private static string ICON_LETTER = "IconsPrefabs/SI_Letter_";

	public static GameObject CreateText(string text) {
		
		GameObject textGO = new GameObject();
		textGO.transform.localPosition = Vector3.zero;
		textGO.transform.localScale = Vector3.one;
		
		float totalWidth = 0;
		 
		// Indexed by character position; spaces leave a null slot that the centring loop skips.
		GameObject[] lettersGO = new GameObject[text.Length];
		for (int i=0;i<text.Length;i++){		
			if (text[i].Equals(' ')) {
				// A space only advances the pen by 0.4 and creates no object.
				totalWidth += 0.4f;continue;				
			}
			// The scale applies to both the offset and the advance. For "Ab", A sits at 0 and
			// advances 0.74, then b sits at 0.74 and advances 0.7 × 0.74 = 0.518, for a total of
			// 1.258.
			float scale = (char.IsLetter(text[i]) && char.IsLower(text[i]))?0.7f:1;
			lettersGO[i] = ToolkitUtils.InstantiateResource(GetPrefab(text[i]));
			
			lettersGO[i].transform.parent = textGO.transform;
			lettersGO[i].transform.localPosition = new Vector3(totalWidth,0,0)+scale*GetOffset(text[i]);
			// Turning the glyph 180° about Y flips its local x axis relative to the parent.
			lettersGO[i].transform.localRotation = Quaternion.Euler(0,180,0);
			lettersGO[i].transform.localScale = new Vector3(scale,scale,1);
			totalWidth += scale*GetLetterWidth(text[i]);
		}		
		
		for(int i=0;i<lettersGO.Length;i++)
			if (lettersGO[i] != null) {
				// Because of that flip, a Space.Self move of +totalWidth/2 shifts each glyph
				// toward negative parent x, centring the run on the origin; for "Ab" the shift is
				// 0.629.
				lettersGO[i].transform.Translate(new Vector3(totalWidth/2,0,0),Space.Self);	
				
			}
		
		return textGO;
	}

	/// <summary>
	/// Letters share one prefab per uppercase form, so lowercase differs only by scale; any other
	/// character also becomes a letter path.
	/// </summary>
	public static string GetPrefab(char ch) {
		if (char.IsDigit(ch)) 
			return "IconsPrefabs/SI_Number_"+ch;
		if (ch.Equals('!')) 
			return "IconsPrefabs/SI_ExclaimationIcon";	
		if (ch.Equals('/')) 
			return "IconsPrefabs/SI_Symbol_Slash";	
		return ICON_LETTER+char.ToUpper(ch);
	}	
	/// <summary>
	/// Letters are matched case-insensitively through ToUpper, while digits and '!' are matched
	/// exactly.
	/// </summary>
	public static Vector3 GetOffset(char ch) {
		if (ch.Equals('!'))		
			return new Vector3(0.3f,0.52f,0);
		if (char.ToUpper(ch).Equals('T'))		
			return new Vector3(0.17f,0,0);
		if (char.ToUpper(ch).Equals('V'))		
			return new Vector3(0.25f,0,0);
		if (char.ToUpper(ch).Equals('W'))		
			return new Vector3(0.25f,0,0);
		if (char.ToUpper(ch).Equals('Y'))		
			return new Vector3(0.25f,0,0);
		if (ch.Equals('1'))		
			return new Vector3(0.17f,0,0);
		if (ch.Equals('7'))		
			return new Vector3(0.17f,0,0);
		if (ch.Equals('8'))		
			return new Vector3(0.1f,0,0);
		return Vector3.zero;
	}
	/// <summary>
	/// Advance widths in the same units as glyph positions; unlisted characters such as 'A', 'K',
	/// 'U' and '/' fall back to 0.74.
	/// </summary>
	public static float GetLetterWidth(char ch) {
		char upperLetter = char.ToUpper(ch);
		
		if (ch.Equals('!')) 
			return 0.3f;
		if (upperLetter.Equals('1')) 
			return 0.58f;
		if (upperLetter.Equals('2')) 
			return 0.76f;
		if (upperLetter.Equals('3')) 
			return 0.76f;
		if (upperLetter.Equals('4')) 
			return 0.78f;
		if (upperLetter.Equals('5')) 
			return 0.76f;
		if (upperLetter.Equals('6')) 
			return 0.78f;
		if (upperLetter.Equals('7')) 
			return 0.65f;
		if (upperLetter.Equals('8')) 
			return 0.78f;
		if (upperLetter.Equals('9')) 
			return 0.78f;
		if (upperLetter.Equals('0')) 
			return 0.80f;
		
		if (upperLetter.Equals('B')) 
			return 0.68f;
		if (upperLetter.Equals('C')) 
			return 0.71f;
		if (upperLetter.Equals('D')) 
			return 0.68f;
		if (upperLetter.Equals('E')) 
			return 0.55f;
		if (upperLetter.Equals('F')) 
			return 0.55f;
		if (upperLetter.Equals('G')) 
			return 0.72f;
		if (upperLetter.Equals('H')) 
			return 0.66f;
		if (upperLetter.Equals('I')) 
			return 0.32f;
		if (upperLetter.Equals('J')) 
			return 0.65f;
		if (upperLetter.Equals('L')) 
			return 0.52f;
		if (upperLetter.Equals('M')) 
			return 0.85f;
		if (upperLetter.Equals('N')) 
			return 0.74f;
		if (upperLetter.Equals('O')) 
			return 0.72f;
		if (upperLetter.Equals('P')) 
			return 0.67f;
		if (upperLetter.Equals('Q')) 
			return 0.72f;
		if (upperLetter.Equals('R')) 
			return 0.68f;
		if (upperLetter.Equals('S')) 
			return 0.68f;
		if (upperLetter.Equals('T')) 
			return 0.68f;
		if (upperLetter.Equals('V')) 
			return 0.74f;
		if (upperLetter.Equals('W')) 
			return 1.16f;
		if (upperLetter.Equals('X')) 
			return 0.76f;
		if (upperLetter.Equals('Y')) 
			return 0.78f;
		if (upperLetter.Equals('Z')) 
			return 0.68f;
		return 0.74f;
	}
}

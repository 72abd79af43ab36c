/*
 * Static helpers for converting dp to pixels, a network check that always reports offline, and
 * hashing text as lowercase hex SHA-1.
 */
using UnityEngine;

public class AiMHelpers {

	// dpi to dp-pi conversion (dp is related to 160dpi)
	public static float ConvertDpToPx (float dp) {
	
		float DPI_STANDARD = 160.0f;
	
		// Falls back to 160 dpi when Unity reports 0. The +0.5 makes an int cast round to nearest;
		// for example, 30 dp at 320 dpi gives 60.5, which casts to 60.
		float dpi = Screen.dpi == 0.0f ? DPI_STANDARD : Screen.dpi;
		
		float scale = dpi / DPI_STANDARD;

		return dp * scale + 0.5f;
	}

	public static bool IsNetworkOnline ()
	{
		return false;
	}

	// SHA-1
	public static string ComputeSHA1Hash (string text)
	{
		var sha1 = System.Security.Cryptography.SHA1.Create ();
		
		var bytes = System.Text.Encoding.UTF8.GetBytes (text);
		
		var hash = sha1.ComputeHash (bytes);
		
		var result = new System.Text.StringBuilder ();
		
		for (var i = 0; i < hash.Length; i++) {
			result.Append (hash [i].ToString ("x2"));
		}
		
		return result.ToString ();
	}

}

/*
 * Appends text, with a newline by default, to InputStream.csv under Application.dataPath, closing
 * the file after each call.
 */
using UnityEngine;

/// <summary>
/// 入力側
/// </summary>
public class InputEditor {
	public void write (string text, bool linefeed = true)
	{

		System.IO.FileInfo fi = new System.IO.FileInfo (Application.dataPath + "/InputStream.csv");
		System.IO.StreamWriter sw = fi.AppendText ();
		if (linefeed) {
			sw.WriteLine (text);
		} else {
			sw.Write (text);
		}
		sw.Flush ();
		sw.Close ();

	}

}

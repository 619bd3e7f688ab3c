/*
 * Turns a CSV text asset into a list with one dictionary per non-blank data row, keyed by the
 * trimmed header names. The string overload loads the asset from Resources first.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class CSVReader
{
	public static List<Dictionary<string, object>> Read(string resourcePath)
	{
		return Read(Resources.Load(resourcePath) as TextAsset);
	}

	//Header row gives the keys; a number is read as int, anything else as string
	public static List<Dictionary<string, object>> Read(TextAsset data)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		// Carriage returns are dropped so Windows line endings split the same way. Every comma
		// splits, so a value cannot contain one.
		string[] lines = data.text.Replace("\r", string.Empty).Split('\n');
		string[] header = lines[0].Split(',');

		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim() == string.Empty)
			{
				continue;
			}

			string[] values = lines[i].Split(',');
			Dictionary<string, object> entry = new Dictionary<string, object>();
			for (int j = 0; j < header.Length; j++)
			{
				// A short row fills its missing columns with empty strings, and values past the
				// header count are dropped. For example, " 42 " is stored as the int 42.
				string value = j < values.Length ? values[j].Trim() : string.Empty;
				int number;
				if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				{
					entry[header[j].Trim()] = number;
				}
				else
				{
					entry[header[j].Trim()] = value;
				}
			}
			list.Add(entry);
		}
		return list;
	}
}

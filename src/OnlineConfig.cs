/*
 * Stores settings as string pairs and reads them back as string, int or bool, returning the
 * caller's default for a missing key or, for ints, unparseable text.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class OnlineConfig
{

	public int language;
	public string original;
	public Dictionary<string, string> values;
	public float time;

	public string GetString (string _id, string _default)
	{
		if (!values.ContainsKey (_id)) {
			return _default;
		}
		return values [_id];
	}

	public int GetInt (string _id, int _default)
	{
		if (!values.ContainsKey (_id)) {
			return _default;
		}
		try {
			return int.Parse (values [_id]);
		} catch {
			return _default;
		}
	}

	public bool GetBool (string _id, bool _default)
	{
		if (!values.ContainsKey (_id)) {
			return _default;
		}
		// Any text other than exactly "0", such as "false", reads as true.
		return values [_id] != "0";
	}

}

using System.Collections.Generic;

/// <summary>
/// Values handed from one scene to the next; one instance lives for the whole run.
/// </summary>
public class LoadSceneHelper
{
	public static LoadSceneHelper Instance { get; } = new LoadSceneHelper();

	private Dictionary<string, object> data = new Dictionary<string, object>();

	public void Add(string key, object value)
	{
		data[key] = value;
	}

	public bool KeyExists(string key)
	{
		return data.ContainsKey(key);
	}

	public object GetData(string key, object defaultValue)
	{
		object value;
		return data.TryGetValue(key, out value) ? value : defaultValue;
	}

	public void Remove(string key)
	{
		data.Remove(key);
	}
}

// Plain stand-in for Easy Save 2's settings: the file?tag=key path it was made with and the
// fields the game sets. pcDataPath is kept but not used: the file always lives under
// Application.persistentDataPath.
public class ES2Settings
{
	public bool encrypt = false;
	public string encryptionPassword = "";
	public string pcDataPath = "";
	public ES2PathData filenameData;

	public ES2Settings(string path)
	{
		filenameData = ES2PathData.Parse(path);
	}
}

// The parts of a "file?tag=key" path.
public class ES2PathData
{
	public string filename;
	public string tag;

	public static ES2PathData Parse(string path)
	{
		ES2PathData data = new ES2PathData();
		int q = path.IndexOf('?');
		data.filename = q < 0 ? path : path.Substring(0, q);
		if (q >= 0)
		{
			foreach (string part in path.Substring(q + 1).Split('&'))
			{
				if (part.StartsWith("tag=") && part.Length > 4)
					data.tag = part.Substring(4);
			}
		}
		return data;
	}
}

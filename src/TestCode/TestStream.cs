/*
 * Round-trips a fixed set of values through stream.btb in the streaming assets folder. Save writes
 * them with BinaryWriter, and Load fetches the file's bytes with WWW in a coroutine and reads them
 * back. OnGUI shows the path and the values read.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using dradevan;

public class TestStream : MonoBehaviour {
	
	int iNum;
	float fNum;
	bool isNum;
	double dNum;
	string strValue = string.Empty;
	string strValue1 = string.Empty;
	string strValue2 = string.Empty;
	void Start () {
	}
	
	string GetPath() {
		string dir = Application.streamingAssetsPath;		
		string path = Path.Combine(dir, "stream.btb");
		return path;
	}
	
	void Save() {
		
		string path = GetPath();
		
		FileMode fm = FileMode.Create;
		
		using (var fs = new FileStream(path, fm)) {
			using (var bw = new BinaryWriter(fs, Encoding.UTF8)) {
				// Strings are written length-prefixed in UTF-8. LoadByStream must read the same
				// types in the same order, or every later value comes out wrong.
				bw.Write("hehe");
				bw.Write(123);
				bw.Write(3.1415f);
				bw.Write(true);
				bw.Write("今天天气不错啊.");
				bw.Write(2.1234567890123);
				bw.Write("收工");
				bw.Flush();
				fs.Flush();
				bw.Close();
				fs.Close();
			}
		}
	}

	void Load() {
		string path = GetPath();
		
		StartCoroutine(LoadBytes(path));
	}
	
	void LoadByStream(Stream stream) {
		using (var br = new BinaryReader(stream, Encoding.UTF8)) {
			strValue = br.ReadString();
			iNum =  br.ReadInt32();
			fNum = br.ReadSingle();
			isNum = br.ReadBoolean();
			strValue1 = br.ReadString();
			dNum = br.ReadDouble();
			strValue2 = br.ReadString();
		}
	}
	
	IEnumerator LoadBytes(string path) {
		if (!path.Contains("://")) {
			path = "file://" + path;
		}
		WWW www = new WWW(path);
		
		yield return www;
		
		// An empty or failed fetch leaves the shown values unchanged.
		if (www.bytes == null || www.bytes.Length == 0) {
			dradevan.Tools.Debug.Log("Can not read bytes");
			yield break;
		}
		
		dradevan.Tools.Debug.Log("Load bytes length is " + www.bytes.Length);
		
		using (Stream stream = new MemoryStream(www.bytes)) {
			LoadByStream(stream);
		}			
	}

	void OnGUI() {
		int x = 100;
		int y = 100;
		int width = 100;
		int height = 60;
		
		// dx is 110, so the Load button starts at x 210.
		int dx = x + 10;
		int dy = y + 10;
		if (GUI.Button(new Rect(x, y, width, height), "Save")) {
			Save();
		}
		x += dx;
		if (GUI.Button(new Rect(x, y, width, height), "Load")) {
			Load();
		}
		
		GUI.contentColor = Color.red;
		
		GUI.Label(new Rect(10, 200, 480, 200), GetPath()); 
		
		StringBuilder sb = new StringBuilder();
		sb.Append(strValue);
		sb.Append(", ");
		sb.Append(iNum);
		sb.Append(", ");
		sb.Append(fNum);
		sb.Append(", ");
		sb.Append(isNum);
		sb.Append(", ");
		sb.Append(strValue1);
		sb.Append(", ");
		sb.Append(dNum);
		sb.Append(", ");
		sb.Append(strValue2);
		sb.Append(", ");
		GUI.Label(new Rect(10, 250, 400, 200), sb.ToString()); 
	}		
}

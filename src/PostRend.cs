/*
 * Takes one screenshot per request: once path is set, the next OnPostRender reads the screen,
 * scales it to 500x500, writes it as a PNG to path and clears path.
 */
using UnityEngine;
using System.IO;

public class PostRend : MonoBehaviour {
	public string path = string.Empty;
	// Use this for initialization
	private void Start () {
	
	}

	private void OnPostRender() {
		if (path != string.Empty) {
			Debug.Log (path);
			Texture2D snap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
			snap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			snap.Apply();
			TextureScale.Bilinear (snap, 500, 500);
			snap.Apply ();
			byte[] bytes = snap.EncodeToPNG ();
			File.WriteAllBytes (path, bytes);
			Destroy (snap);
			path = string.Empty;
		}
	}
}

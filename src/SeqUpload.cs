/*
 * Coroutines that post local files as multipart form data to the server's "/uploads/upload.php",
 * then log "Upload OK!" or the request error.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SeqUpload : MonoBehaviour {

	public static IEnumerator UploadLevel (string seqPath, string sebPath, string server, Text textObject = null) {
		// One random four-character prefix is shared by both uploads, so the pair keeps matching
		// names on the server.
		var random = Path.GetRandomFileName ().Substring (0, 4).ToLower ();
		for (int i = 0; i < 2; i++) {
			var levelData = File.ReadAllBytes (seqPath);
			var filename = random + "_" + Path.GetFileName (seqPath);
			WWWForm form = new WWWForm ();
			form.AddField ("action", "upload");
			form.AddField ("file", "file");
			form.AddBinaryData ("file", levelData, filename, "text/plain");
			WWW w = new WWW (server + "/uploads/upload.php", form);
			// Waits for the request to finish before reading its error.
			yield return w;
			string returnMessage = (w.error != null) ? "Error: " + w.error : "Upload OK!";
			Debug.Log (returnMessage);
			// Swapping in the second path makes the loop's second pass upload sebPath.
			seqPath = sebPath;
		}
	}

	public static IEnumerator UploadFile (string filePath, string fileName, string server) {
		var levelData = File.ReadAllBytes (filePath);
		WWWForm form = new WWWForm ();
		form.AddField ("action", "upload");
		form.AddField ("file", "file");
		form.AddBinaryData ("file", levelData, fileName, "text/plain");
		WWW w = new WWW (server + "/uploads/upload.php", form);
		yield return w;
		string returnMessage = (w.error != null) ? "Error: " + w.error : "Upload OK!";
		Debug.Log (returnMessage);
		yield return null;
	}
}

/*
 * At start, sets the Text on this object to the prefix followed by LevelData.versionNum.
 */
using UnityEngine;

public class SetRevisionText : MonoBehaviour {

	public string prefix = "rev.";

	void Start () {
		GetComponent<UnityEngine.UI.Text> ().text = prefix + LevelData.versionNum;
	}

}

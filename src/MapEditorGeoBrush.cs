/*
 * A browser button that makes its manifest index the current paint tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapEditorGeoBrush : MonoBehaviour
{
	public Image thumbnail;
	public int brushIndex;

	public void SetBrush()
	{
		MapEditor.main.toolGeoPaint_currentTile = brushIndex;
	}
}

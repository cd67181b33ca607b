/*
 * A clickable face tile that highlights under the mouse and turns clicks into edits of its voxel,
 * chosen by the editor's current tool. With Voxel, a left click adds a voxel 4 units out along the
 * face's up and a middle click removes this voxel. With GeoPaint, holding left paints the chosen
 * tile and holding middle resets the face to index 0.
 */
using UnityEngine;

public class MapEditorTile : MonoBehaviour
{
	public enum TileCategory
	{
		Default,
		Test1,
		Test2
	}

	public string editorName;
	public TileCategory editorCategory;
	public Sprite editorIcon;
	/// <summary>
	/// When set, the highlight stays on after the mouse leaves.
	/// </summary>
	[HideInInspector] public bool forceSelection;
	public MapEditVoxelManager.Voxel voxel;

	public void SetHighlight(float amount)
	{
		foreach (Material m in GetComponent<MeshRenderer>().materials)
		{
			m.SetFloat("_Highlight", amount);
		}
	}

	private void OnMouseExit()
	{
		if (!forceSelection)
		{
			SetHighlight(0f);
		}
	}

	private void OnMouseEnter()
	{
		if(!MapEditor.main.mapEditorActive) { return; }
		SetHighlight(1f);
	}

	private void OnMouseOver()
	{
		// Clicks over UI are ignored so button presses do not edit tiles beneath.
		if (MapEditor.main.IsPointerOverUIElement())
		{
			return;
		}

		if (InputPrimaryClicked())
		{
			TileClicked();
		}
		if (InputSecondaryClicked())
		{
			TileAltClicked();
		}
	}

	private bool InputPrimaryClicked()
	{
		bool isPaintTool = MapEditor.main.currentTool == MapEditor.Tool.GeoPaint;
		
		// The paint tool accepts a held button, so dragging paints every tile passed over, while
		// other tools need a fresh press.
		if((Input.GetMouseButtonDown(0) && !isPaintTool) || Input.GetMouseButton(0) && isPaintTool)
		{
			return true;
		}

		return false;
	}

	private bool InputSecondaryClicked()
	{
		bool isPaintTool = MapEditor.main.currentTool == MapEditor.Tool.GeoPaint;

		if ((Input.GetMouseButtonDown(2) && !isPaintTool) || Input.GetMouseButton(2) && isPaintTool)
		{
			return true;
		}

		return false;
	}

	private void TileAltClicked()
	{
		if (MapEditor.main.currentTool == MapEditor.Tool.Voxel)
		{
			MapEditor.main.voxelManager.RemoveVoxel(voxel);
		}

		if (MapEditor.main.currentTool == MapEditor.Tool.GeoPaint)
		{
			MapEditor.main.voxelManager.ChangeTileIndex(voxel, transform, 0);
		}
	}

	private void TileClicked()
	{
		if (MapEditor.main.currentTool == MapEditor.Tool.Voxel)
		{
			MapEditor.main.voxelManager.AddVoxel(voxel.position + (transform.up * 4), MapEditor.main.voxelManager.GetTileIndex(voxel, transform));
		}

		if (MapEditor.main.currentTool == MapEditor.Tool.GeoPaint)
		{
			MapEditor.main.voxelManager.ChangeTileIndex(voxel, transform, MapEditor.main.toolGeoPaint_currentTile);
		}
	}

}

/*
 * Holds the editor's active tool and a static main reference that tiles, brushes and the geometry
 * browser reach through. Every physics step it greys each tool button except the selected one.
 * UiSetTool takes the tool as an int from UI buttons and shows the paint toolbar only for
 * GeoPaint. The pointer check raycasts the event system at the mouse and reports whether any hit
 * lies on the UI layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapEditor : MonoBehaviour
{
	public enum Tool
	{
		Voxel,
		GeoPaint,
		AiSpawn,
		ItemSpawn,
		GeoCreate
	}

	/// <summary>
	/// Assigned in Awake, so readers must not use it earlier, and a second instance would replace
	/// it.
	/// </summary>
	public static MapEditor main;
	public bool mapEditorActive = true;
	public MapEditVoxelManager voxelManager;

	public Tool currentTool;

	// UI Elements
	public Button toolVoxel;
	public Button toolGeoPaint;
	public Button toolAiSpawn;
	public Button toolItemSpawn;
	public Button toolGeo;

	public GameObject toolGeoPaintToolbar;
	public int toolGeoPaint_currentTile;

	private void Awake()
	{
		main = this;
	}

	private void FixedUpdate()
	{
		toolVoxel.GetComponent<Image>().color = currentTool == Tool.Voxel ? Color.white : Color.grey;
		toolGeoPaint.GetComponent<Image>().color = currentTool == Tool.GeoPaint ? Color.white : Color.grey;
		toolAiSpawn.GetComponent<Image>().color = currentTool == Tool.AiSpawn ? Color.white : Color.grey;
		toolItemSpawn.GetComponent<Image>().color = currentTool == Tool.ItemSpawn ? Color.white : Color.grey;
		toolGeo.GetComponent<Image>().color = currentTool == Tool.GeoCreate ? Color.white : Color.grey;
	}

	public void UiSetTool(int t)
	{
		toolGeoPaintToolbar.SetActive(false);
		// The int is cast without a check, so it must follow the Tool enum order, 0 for Voxel to 4
		// for GeoCreate.
		currentTool = (Tool) t;

		if (currentTool == Tool.GeoPaint)
		{
			toolGeoPaintToolbar.SetActive(true);
		}
	}

	public bool IsPointerOverUIElement()
	{
		return IsPointerOverUIElement(GetEventSystemRaycastResults());
	}

	// Returns 'true' if we touched or hovering on Unity UI element.
	public static bool IsPointerOverUIElement (List<RaycastResult> eventSystemRaysastResults)
	{
		for (int index = 0; index < eventSystemRaysastResults.Count; index++)
		{
			RaycastResult curRaysastResult = eventSystemRaysastResults[index];
			// Only hits on the layer named UI count.
			if (curRaysastResult.gameObject.layer == LayerMask.NameToLayer("UI"))
			{
				return true;
			}
		}
		return false;
	}


	// Gets all event system raycast results of current mouse or touch position.
	static List<RaycastResult> GetEventSystemRaycastResults()
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = Input.mousePosition;
		List<RaycastResult> raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, raycastResults);
		return raycastResults;
	}
}

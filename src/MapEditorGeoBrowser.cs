/*
 * Rebuilds a scrolling list of brush buttons, one for each manifest tile whose editor category
 * matches the dropdown. It clears the scroll's old children and refills the dropdown from the
 * category enum. It then stacks the buttons 64 units apart, each storing its manifest index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapEditorGeoBrowser : MonoBehaviour
{
	public Dropdown categoryDropdown;
	public Transform geoBrushPrefab;
	public RectTransform scroll;

	private void FillCategories()
	{
		categoryDropdown.options.Clear();
		// Options follow enum order, so the dropdown value casts straight back to a TileCategory.
		string[] categoryList = System.Enum.GetNames(typeof(MapEditorTile.TileCategory));
		foreach(string c in categoryList)
		{
			Dropdown.OptionData o = new Dropdown.OptionData();
			o.text = c;
			categoryDropdown.options.Add(o);
		}
	}

	private void Start()
	{
		Redraw();
	}

	public void Redraw()
	{
		Transform[] removeChildren = scroll.GetComponentsInChildren<Transform>();
		foreach (Transform child in removeChildren)
		{
			// GetComponentsInChildren includes the scroll itself, which must survive.
			if(child != scroll)
			{
				Destroy(child.gameObject);
			}
		}

		FillCategories();

		Transform tr = null;
		float offset = 0f;

		for (int i = 0; i < MapEditor.main.voxelManager.tileManifest.Length; i ++)
		{
			if(MapEditor.main.voxelManager.tileManifest[i].GetComponent<MapEditorTile>().editorCategory != (MapEditorTile.TileCategory) categoryDropdown.value)
			{
				continue;
			}
			tr = Instantiate(geoBrushPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			tr.SetParent(scroll.transform);
			tr.localPosition = new Vector3(-64, -offset, 0);
			tr.GetComponentInChildren<Text>().text = MapEditor.main.voxelManager.tileManifest[i].GetComponent<MapEditorTile>().editorName;

			// Tiles without an icon keep the prefab's default thumbnail.
			if (MapEditor.main.voxelManager.tileManifest[i].GetComponent<MapEditorTile>().editorIcon)
			{
				tr.GetComponent<MapEditorGeoBrush>().thumbnail.sprite = MapEditor.main.voxelManager.tileManifest[i].GetComponent<MapEditorTile>().editorIcon;
			}
			tr.GetComponent<MapEditorGeoBrush>().brushIndex = i;
			offset += 64f;
		}
	}
}

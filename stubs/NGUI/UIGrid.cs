// Stand-in for NGUI: UIGrid, which lays its active children out in cells (rows of maxPerLine, one row when 0)
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;
	public bool repositionNow;

	/// <summary>
	/// Nothing repositions at start here, while NGUI's UIGrid repositions in Start.
	/// </summary>
	private void Update()
	{
		if (this.repositionNow)
		{
			this.repositionNow = false;
			this.Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		if (this.sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int x = 0;
		int y = 0;
		foreach (Transform child in children)
		{
			child.localPosition = new Vector3(this.cellWidth * x, -this.cellHeight * y, child.localPosition.z);
			if (++x >= this.maxPerLine && this.maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}

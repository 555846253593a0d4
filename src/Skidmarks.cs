using UnityEngine;

/// <summary>
/// Keeps the tyre marks on the road: segments in a ring of maxMarks, the oldest overwritten first.
/// Each segment joins the one before it of the same mark.
/// </summary>
public class Skidmarks : MonoBehaviour
{
	public int maxMarks = 1024;

	/// <summary>
	/// Marks lie this far above the road, so that they don't sink into it.
	/// </summary>
	public float groundOffset = 0.02f;

	/// <summary>
	/// A wheel that has moved less than this since the last segment continues that segment.
	/// </summary>
	public float minDistance = 0.1f;

	private MarkSection[] marks;

	private int nextIndex;

	private void Awake()
	{
		this.marks = new MarkSection[this.maxMarks];
	}

	/// <summary>
	/// Adds a mark segment and returns its index; a lastIndex of -1 starts a new mark instead of
	/// continuing one.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, float width, int lastIndex)
	{
		Vector3 markPos = pos + normal * this.groundOffset;
		if (lastIndex != -1 && Vector3.Distance(markPos, this.marks[lastIndex].pos) < this.minDistance)
		{
			return lastIndex;
		}
		int index = this.nextIndex;
		this.marks[index] = new MarkSection
		{
			pos = markPos,
			normal = normal,
			intensity = Mathf.Clamp01(intensity),
			width = width,
			lastIndex = lastIndex
		};
		this.nextIndex = (this.nextIndex + 1) % this.maxMarks;
		return index;
	}

	private class MarkSection
	{
		public Vector3 pos;

		public Vector3 normal;

		public float intensity;

		public float width;

		public int lastIndex;
	}
}

/*
 * Lets the player draw a line on this object and turns it into colliders. A press spawns a new
 * line at the pointer, each drag appends the pointer position as a vertex and hides the tutorial
 * objects, and release builds a thin PolygonCollider2D tagged Line for each segment between
 * consecutive points. The three handlers share the current line, its renderer and the point list,
 * which each press resets.
 */
using UnityEngine;
using System.Collections;

public class PhysicsTest : MonoBehaviour
{

	public Transform m_line;

	public Color lineColor;
	private Transform m_curLine;
	private LineRenderer m_lineRenderer;
	private int m_vertCount, m_lineCount;

	public float m_lineWidth = 0.3f;
	ArrayList m_segmentPos = new ArrayList();
	GameObject[] m_joints = new GameObject[1000];
    public GameObject[] tutorials_2;

	int foodLayer = 256;

	void OnMouseDown()
	{
		Vector3 mousePos = Input.mousePosition;
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
		// Points sit one unit less on z than this object, so the line is drawn apart from its
		// surface.
		worldPos.z = transform.position.z - 1f;

		m_curLine = Instantiate(m_line, worldPos, Quaternion.identity);

		m_lineRenderer = m_curLine.GetComponent<LineRenderer>();

		m_lineRenderer.SetVertexCount(1);
		m_lineRenderer.SetPosition(0, worldPos);
		m_lineRenderer.SetColors(lineColor, lineColor);

		m_lineRenderer.GetComponent<Renderer>().castShadows = false;
		m_lineRenderer.GetComponent<Renderer>().receiveShadows = false;

		m_segmentPos = new ArrayList();
		m_segmentPos.Add(worldPos);
		m_vertCount = 1;
		m_lineCount+= 1;
	}

	void OnMouseDrag()
	{
		Vector3 mousePos = Input.mousePosition;
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);

		RaycastHit2D hit = Physics2D.Raycast(worldPos, Vector2.zero, 10000);
		
			worldPos.z = transform.position.z - 1f;

			// The vertex count grows by one before the new point is written at the last slot.
			m_lineRenderer.SetVertexCount(m_vertCount + 1);
			m_lineRenderer.SetPosition(m_vertCount, worldPos);
			m_segmentPos.Add(worldPos);
			m_vertCount += 1;
        
        foreach (GameObject tutorial in tutorials_2)
        {
            tutorial.SetActive(false);
        }
	}

	void OnMouseUp()
	{
		// Replacing the array drops references to earlier lines' joints; those objects stay as
		// children of their own line.
		m_joints = new GameObject[m_vertCount];
		for (int i = 0; i < m_vertCount; ++i)
			AddJointPhysics(i);
	}

	/// <summary>
	/// Builds the collider for the segment ending at point n, so colliders start at n 1; a line
	/// with only its pressed point gets none.
	/// </summary>
	void AddJointPhysics(int n)
	{
		//joint 0 is null - so exit!
		if (n == 0) 
			return;

		m_joints [n] = new GameObject ("Col_" + n);
		m_joints [n].transform.parent = m_curLine.transform;

		PolygonCollider2D polyCol = m_joints [n].AddComponent<PolygonCollider2D> ();

		polyCol.tag = "Line";

		Vector2 pos1 = (Vector3)m_segmentPos [n - 1];
		Vector2 pos2 = (Vector3)m_segmentPos [n];

		// The collider is a rectangle offset along the segment's perpendicular: from (0,0) to
		// (2,2) the slope is 1, the perpendicular (1,-1) normalizes to about (0.71,-0.71), and
		// with width 0.3 each side sits 0.075 from the line, so the collider is half the line
		// width thick.
		float lineSlope = (pos1.y - pos2.y) / (pos1.x - pos2.x);
		float slopeOffset = - 1f / lineSlope;
		Vector2 slopeVector = new Vector2 (1f, 1f * slopeOffset);

		//slopeOffset -> infinity, slopeVector (1f, 1f * slopeOffset) will become NaN, so we need a different value for slopeVector then
		if (lineSlope == 0) {
			slopeVector = Vector2.up;
		}

		//normalize slopeVector
		slopeVector.Normalize ();
		slopeVector = slopeVector * m_lineWidth / 4;

		// Corners run pos1+, pos2+, pos2-, pos1- so the path goes round the rectangle without
		// crossing itself.
		Vector2 v0 = pos1 + slopeVector;
		Vector2 v1 = pos2 + slopeVector;
		Vector2 v2 = pos2 - slopeVector;
		Vector2 v3 = pos1 - slopeVector;

		Vector2[] vectors = new Vector2[4];

		vectors [0] = v0;
		vectors [1] = v1;
		vectors [2] = v2;
		vectors [3] = v3;

		polyCol.SetPath (0, vectors);

	}

}

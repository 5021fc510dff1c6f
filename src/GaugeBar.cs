/*
 * Draws a horizontal bar as a rebuilt quad whose right edge follows a 0–1 ratio over a back mesh.
 * Awake builds the four-vertex quad and raises sorting orders, then sets Value to 1. Each Value
 * write moves the quad's right edge and rewrites the mesh, and the alpha helpers dim or restore
 * both bars together.
 */
using System.Collections.Generic;
using UnityEngine;

public class GaugeBar : MonoBehaviour
{
    public MeshFilter GaugeMesh;
    public MeshFilter BackMesh;

    float ratio;

    float maxWidth;

    MeshRenderer gaugeMeshRenderer;
    MeshRenderer backMeshRenderer;
    MeshRenderer[] renderers;

    Mesh mesh;

    List<Vector3> vertex = new List<Vector3>();
    List<int> tri = new List<int>();

    public float Value
    {
        get { return ratio; }
        set
        {
            ratio = value;

            // Only the upper bound is clamped; values below 0 pass to setGauge unchanged.
            if (ratio > 1f)
                ratio = 1f;

            setGauge(ratio);
        }
    }

    public Color GaugeColor
    {
        get { return gaugeMeshRenderer.material.color; }
        set
        {
            gaugeMeshRenderer.material.color = value;
        }
    }

    public Color BackColor
    {
        get { return backMeshRenderer.material.color; }
        set
        {
            backMeshRenderer.material.color = value;
        }
    }

    public void SetActiveAlpha()
    {
        Color color = GaugeColor;
        color.a = 1f;
        GaugeColor = color;

        Color back = BackColor;
        back.a = 1f;
        BackColor = back;
    }

    public void SetDeactiveAlpha()
    {
        Color color = GaugeColor;
        // An alpha of 0.2 dims both bars; SetActiveAlpha restores 1.
        color.a = 0.2f;
        GaugeColor = color;

        Color back = BackColor;
        back.a = 0.2f;
        BackColor = back;
    }

    void Awake()
    {
        mesh = GaugeMesh.mesh;
        gaugeMeshRenderer = GaugeMesh.GetComponent<MeshRenderer>();
        backMeshRenderer = BackMesh.GetComponent<MeshRenderer>();
        renderers = GetComponentsInChildren<MeshRenderer>();

        float xPos = 0;
        float yPos = GaugeMesh.transform.localPosition.y;
        float zPos = GaugeMesh.transform.localPosition.z - 0.01f;
        // The full width is twice the gauge's local x offset: an offset of -0.5 gives a width of
        // 1, starting at x 0.
        maxWidth = Mathf.Abs(GaugeMesh.transform.localPosition.x) * 2f;
        float height = 0.0563625f;

        // Vertices run top-left, top-right, bottom-right, bottom-left; only 1 and 2, the right
        // edge, move later.
        vertex.Add(new Vector3(xPos, yPos + height, zPos));
        vertex.Add(new Vector3(xPos + maxWidth, yPos + height, zPos));
        vertex.Add(new Vector3(xPos + maxWidth, yPos - height, zPos));
        vertex.Add(new Vector3(xPos, yPos - height, zPos));

        tri.Add(0);
        tri.Add(1);
        tri.Add(3);

        tri.Add(1);
        tri.Add(2);
        tri.Add(3);

        mesh.Clear();
        mesh.vertices = vertex.ToArray();
        mesh.triangles = tri.ToArray();
        mesh.RecalculateNormals();

        // Every renderer here and in children moves up one sorting step and the gauge one more, so
        // the gauge draws above the back when both start at the same order.
        for (int i = 0; i < renderers.Length; i++)
        {
            MeshRenderer rend = renderers[i];
            rend.sortingOrder++;

            if (renderers[i] == gaugeMeshRenderer)
            {
                MeshRenderer gaugeRend = renderers[i];
                gaugeRend.sortingOrder++;
            }
        }

        // Set last, since setGauge needs the vertex list and maxWidth built above.
        Value = 1f;
    }

    void setGauge(float _ratio)
    {
        // Example: ratio 0.3 with width 1 puts the right edge at x 0.3.
        float _gaugeXPos = _ratio * maxWidth;

        newGaugePos(1, _gaugeXPos);
        newGaugePos(2, _gaugeXPos);

        mesh.Clear();
        mesh.vertices = vertex.ToArray();
        mesh.triangles = tri.ToArray();

        mesh.RecalculateNormals();
    }

    void newGaugePos(int i, float xPos)
    {
        Vector3 temp = vertex[i];
        temp.x = xPos;
        vertex[i] = temp;
    }
}

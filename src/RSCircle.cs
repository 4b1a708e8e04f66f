/*
 * Shapes the attached RageSpline into a circle by spacing its points evenly around the object's
 * origin, with handles along the tangent. Each public setter stores the radius and calls the
 * shared private routine, and in the editor OnDrawGizmos reapplies the stored values whenever
 * gizmos draw outside play mode.
 */
using UnityEngine;

[RequireComponent(typeof(RageSpline))]

public class RSCircle : MonoBehaviour
{
    public float Radius;
    public float AnchorLength;

    RageSpline m_RageSpline;

    public virtual void OnDrawGizmos()
    {
        if (Application.isPlaying)
            return;

        SetCircleRadiusAnchorInOut(Radius, AnchorLength, AnchorLength);
    }

    public virtual void SetReglerCircle(float radius)
    {
        Radius = radius;
        // Handle length is a fifth of the radius: radius 10 gives handles of length 2.
        AnchorLength = radius / 5;
        SetCircleRadiusAnchorInOut(radius, AnchorLength, AnchorLength);
    }

    public virtual void SetCircle(float radius, float anchor)
    {
        Radius = radius;
        AnchorLength = anchor;
        SetCircleRadiusAnchorInOut(radius, anchor, anchor);
    }

    public virtual void SetCircleInOut(float radius, float anchorIn, float anchorOut)
    {
        Radius = radius;
        SetCircleRadiusAnchorInOut(radius, anchorIn, anchorOut);
    }

    private void SetCircleRadiusAnchorInOut(float radius, float anchorInLength, float anchorOutLength)
    {
        m_RageSpline = GetComponent<RageSpline>();

        Vector3 position = new Vector3(0, Radius, 0);
        Vector3 anchorIn = new Vector3(0, anchorInLength, 0);
        Vector3 anchorOut = new Vector3(0, anchorOutLength, 0);

        // With 4 points deg is 90, so point 1 is (0, R) turned 90° about z, which is (-R, 0).
        float deg = 360f / m_RageSpline.GetPointCount();

        for (int i = 0; i < m_RageSpline.GetPointCount(); i++)
        {
            Vector3 pos = Quaternion.Euler(0, 0, i * deg) * position;
            // Handles are turned -90° and +90° from the point's angle, so both lie on the tangent;
            // for point 0 they are (a, 0) and (-a, 0).
            Vector3 anc_in = Quaternion.Euler(0, 0, i * deg - 90) * anchorIn;
            Vector3 anc_out = Quaternion.Euler(0, 0, i * deg + 90) * anchorOut;
            m_RageSpline.SetPoint(i, pos, anc_in, anc_out);
        }
        m_RageSpline.RefreshMeshInEditor(true, true, true);
    }
}

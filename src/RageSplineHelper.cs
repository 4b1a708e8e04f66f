/*
 * While its own enabled field is set and Radius is positive, rebuilds the RageSpline on this
 * object as a circle each time gizmos draw outside play mode, using the same evenly spaced points
 * and tangent handles as RSCircle.
 */
using UnityEngine;

public class RageSplineHelper : MonoBehaviour
{
    public bool enabled;
    public float Radius;
    public float AnchorLength;

    RageSpline m_RageSpline;

    public virtual void OnDrawGizmos()
    {
        if (Application.isPlaying)
            return;

        if (!enabled) return;
        if (Radius > 0) {
            SetCircleRadiusAnchorInOut(Radius, AnchorLength, AnchorLength);
        }
    }

    private void SetCircleRadiusAnchorInOut(float radius, float anchorInLength, float anchorOutLength)
    {
        m_RageSpline = GetComponent<RageSpline>();

        // The Radius field, not the radius parameter, sets the distance of each point;
        // OnDrawGizmos passes Radius, so the two match.
        Vector3 position = new Vector3(0, Radius, 0);
        Vector3 anchorIn = new Vector3(0, anchorInLength, 0);
        Vector3 anchorOut = new Vector3(0, anchorOutLength, 0);

        float deg = 360f / m_RageSpline.GetPointCount();

        for (int i = 0; i < m_RageSpline.GetPointCount(); i++)
        {
            Vector3 pos = Quaternion.Euler(0, 0, i * deg) * position;
            Vector3 anc_in = Quaternion.Euler(0, 0, i * deg - 90) * anchorIn;
            Vector3 anc_out = Quaternion.Euler(0, 0, i * deg + 90) * anchorOut;
            m_RageSpline.SetPoint(i, pos, anc_in, anc_out);
        }
        m_RageSpline.RefreshMeshInEditor(true, true, true);
    }
}

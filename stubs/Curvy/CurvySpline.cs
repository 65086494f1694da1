// Stand-in for the Curvy spline package (FluffyUnderware.Curvy): a Catmull-Rom curve through the child transforms.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySpline : MonoBehaviour
    {
        private const int SAMPLES = 40;

        private bool m_bStarted;
        private Vector3[] m_arrPoints;  // control points, end points doubled as phantoms
        private float[] m_arrDist;      // arc length at every sample
        private float m_fLength;

        public bool IsInitialized { get { return m_bStarted; } }
        public float Length { get { Build(); return m_fLength; } }

        /// <summary>
        /// The table is built again here, so a copy of a prefab never keeps the template's points.
        /// </summary>
        void Start()
        {
            m_arrDist = null;
            Build();
            m_bStarted = true;
        }

        private int Segments { get { return m_arrPoints.Length - 3; } }

        private void Build()
        {
            if (m_arrDist != null) return;
            int nCount = transform.childCount;
            m_arrPoints = new Vector3[nCount + 2];
            for (int i = 0; i < nCount; i++)
            {
                Vector3 v = transform.GetChild(i).position;
                v.z = 0;
                m_arrPoints[i + 1] = v;
            }
            m_arrPoints[0] = m_arrPoints[1];
            m_arrPoints[nCount + 1] = m_arrPoints[nCount];

            m_arrDist = new float[Segments * SAMPLES + 1];
            Vector3 vPrev = Point(0, false);
            for (int i = 1; i < m_arrDist.Length; i++)
            {
                Vector3 v = Point((float)i / SAMPLES, false);
                m_arrDist[i] = m_arrDist[i - 1] + Vector3.Distance(vPrev, v);
                vPrev = v;
            }
            m_fLength = m_arrDist[m_arrDist.Length - 1];
        }

        /// <summary>
        /// t runs from 0 to Segments; bDerivative gives the curve's derivative instead of its point.
        /// </summary>
        private Vector3 Point(float t, bool bDerivative)
        {
            int s = Mathf.Min((int)t, Segments - 1);
            float u = t - s;
            Vector3 p0 = m_arrPoints[s], p1 = m_arrPoints[s + 1], p2 = m_arrPoints[s + 2], p3 = m_arrPoints[s + 3];
            Vector3 b = p2 - p0;
            Vector3 c = p0 * 2f - p1 * 5f + p2 * 4f - p3;
            Vector3 d = p1 * 3f - p0 - p2 * 3f + p3;
            if (bDerivative) return (b + c * (2f * u) + d * (3f * u * u)) * 0.5f;
            return (p1 * 2f + b * u + c * (u * u) + d * (u * u * u)) * 0.5f;
        }

        private float DistanceToT(float fDistance)
        {
            Build();
            float d = Mathf.Clamp(fDistance, 0f, m_fLength);
            int lo = 0, hi = m_arrDist.Length - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (m_arrDist[mid] <= d) lo = mid; else hi = mid;
            }
            float fSpan = m_arrDist[hi] - m_arrDist[lo];
            float f = fSpan > 0 ? (d - m_arrDist[lo]) / fSpan : 0f;
            return (lo + Mathf.Clamp(f, 0f, 1f)) / SAMPLES;
        }

        /// <summary>
        /// tf 0..1 over the whole spline, each segment taking an equal share.
        /// </summary>
        public Vector3 Interpolate(float tf)
        {
            Build();
            return Point(Mathf.Clamp(tf, 0f, 1f) * Segments, false);
        }

        public Vector3 InterpolateByDistance(float fDistance)
        {
            return Point(DistanceToT(fDistance), false);
        }

        public Vector3 InterpolateByDistanceFast(float fDistance)
        {
            return InterpolateByDistance(fDistance);
        }

        public Vector3 GetTangentByDistance(float fDistance)
        {
            return Point(DistanceToT(fDistance), true).normalized;
        }

        public Vector3 GetTangentByDistanceFast(float fDistance)
        {
            return GetTangentByDistance(fDistance);
        }
    }
}

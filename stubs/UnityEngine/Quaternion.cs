// Stand-in for UnityEngine.Quaternion (engine host, not served by any registry): real maths, only the members the game calls.
using System;

namespace UnityEngine {
    /// <summary>
    /// Unit quaternion rotation in Unity's frame: left-handed, Y up, Z forward. Euler angles are
    /// degrees applied Z, then X, then Y (q = Qy * Qx * Qz).
    /// </summary>
    public struct Quaternion {
        public float x, y, z, w;
        const double Deg = Math.PI / 180.0;

        /// <summary>
        /// Private and taking doubles in this stub, so game code cannot build a quaternion from
        /// four components; Unity's Quaternion has a public constructor taking four floats.
        /// </summary>
        Quaternion(double x, double y, double z, double w) {
            this.x = (float)x; this.y = (float)y; this.z = (float)z; this.w = (float)w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(float x, float y, float z) {
            double hx = x * Deg / 2, hy = y * Deg / 2, hz = z * Deg / 2;
            Quaternion qx = new Quaternion(Math.Sin(hx), 0, 0, Math.Cos(hx));
            Quaternion qy = new Quaternion(0, Math.Sin(hy), 0, Math.Cos(hy));
            Quaternion qz = new Quaternion(0, 0, Math.Sin(hz), Math.Cos(hz));
            return qy * qx * qz;
        }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        /// <summary>Angles in degrees, each in 0..360, that Euler turns back into this rotation.</summary>
        public Vector3 eulerAngles {
            // Only read in this stub, with no setter; Unity's eulerAngles can also be set.
            get {
                double m12 = 2.0 * (y * z - w * x);
                double m02 = 2.0 * (x * z + w * y), m22 = 1.0 - 2.0 * (x * x + y * y);
                double m10 = 2.0 * (x * y + w * z), m11 = 1.0 - 2.0 * (x * x + z * z);
                double m00 = 1.0 - 2.0 * (y * y + z * z), m20 = 2.0 * (x * z - w * y);
                double ex, ey, ez;
                if (Math.Abs(m12) < 0.9999995) {
                    ex = Math.Asin(-m12); ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11);
                } else {
                    ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2; ey = Math.Atan2(-m20, m00); ez = 0;
                }
                return new Vector3(Wrap(ex / Deg), Wrap(ey / Deg), Wrap(ez / Deg));
            }
        }
        static float Wrap(double a) {
            a %= 360.0;
            if (a < 0) a += 360.0;
            float f = (float)a;
            return f >= 360f || f == 0f ? 0f : f;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f) return identity;
            double h = angle * Deg / 2, s = Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, Math.Cos(h));
        }

        public static Quaternion Inverse(Quaternion q) {
            double n = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
            if (n < 1e-20) return q;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
        /// <summary>
        /// Rotation whose forward (Z) is along forward and whose up (Y) leans toward upwards; a zero
        /// forward gives identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-12f) {
                // Forward along the up vector: keep the X axis as level as possible.
                Vector3 alt = Math.Abs(f.y) < 0.999f ? Vector3.up : new Vector3(0f, 0f, f.y > 0 ? -1f : 1f);
                r = Vector3.Cross(alt, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromAxes(r, u, f);
        }

        // Rotation matrix with columns r, u, f turned into a quaternion.
        static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f) {
            double m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            double tr = m00 + m11 + m22;
            Quaternion q;
            if (tr > 0) {
                double s = Math.Sqrt(tr + 1.0) * 2;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25 * s);
            } else if (m00 > m11 && m00 > m22) {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
                q = new Quaternion(0.25 * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            } else if (m11 > m22) {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
                q = new Quaternion((m01 + m10) / s, 0.25 * s, (m12 + m21) / s, (m02 - m20) / s);
            } else {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25 * s, (m10 - m01) / s);
            }
            return Normalized(q);
        }

        static Quaternion Normalized(Quaternion q) {
            double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
            return n < 1e-20 ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        /// <summary>Spherical interpolation along the shorter arc; t is clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
            double tt = Math.Clamp(t, 0f, 1f);
            double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
            double s = 1;
            if (dot < 0) { dot = -dot; s = -1; }
            double wa, wb;
            if (dot > 0.9995) {
                wa = 1 - tt; wb = tt;
            } else {
                double th = Math.Acos(dot), sn = Math.Sin(th);
                wa = Math.Sin((1 - tt) * th) / sn; wb = Math.Sin(tt * th) / sn;
            }
            wb *= s;
            return Normalized(new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w));
        }

        /// <summary>Applies b first, then a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                (double)a.w * b.x + (double)a.x * b.w + (double)a.y * b.z - (double)a.z * b.y,
                (double)a.w * b.y + (double)a.y * b.w + (double)a.z * b.x - (double)a.x * b.z,
                (double)a.w * b.z + (double)a.z * b.w + (double)a.x * b.y - (double)a.y * b.x,
                (double)a.w * b.w - (double)a.x * b.x - (double)a.y * b.y - (double)a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            // v + w*t + q.xyz x t, with t = 2 * (q.xyz x v)
            double tx = 2.0 * (q.y * v.z - q.z * v.y), ty = 2.0 * (q.z * v.x - q.x * v.z), tz = 2.0 * (q.x * v.y - q.y * v.x);
            return new Vector3(
                (float)(v.x + q.w * tx + (q.y * tz - q.z * ty)),
                (float)(v.y + q.w * ty + (q.z * tx - q.x * tz)),
                (float)(v.z + q.w * tz + (q.x * ty - q.y * tx)));
        }
    }
}

// A plain stand-in for the Unity engine (not rebuilt): vectors, rotations and random numbers in Unity's
// conventions (left-handed, degrees, euler angles applied z, then x, then y).
using System;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// Divides by the magnitude with no check, so a zero vector gives NaN components, unlike Unity,
    /// which returns the zero vector for very short vectors.
    /// </summary>
    public Vector3 normalized => this * (1f / magnitude);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
  }

  public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      var n = axis.normalized;
      float half = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half);
      return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
    }

    public static Quaternion Euler(float x, float y, float z) =>
      AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

    // The rotation whose z axis points along forward and whose y axis lies toward upwards.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
      var f = forward.normalized;
      var r = Vector3.Cross(upwards, f);
      if (r.magnitude < 1e-6f) return identity;
      r = r.normalized;
      var u = Vector3.Cross(f, r);
      float trace = r.x + u.y + f.z, s;
      if (trace > 0) {
        s = (float)Math.Sqrt(trace + 1) * 2;
        return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
      } else if (r.x > u.y && r.x > f.z) {
        s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
        return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
      } else if (u.y > f.z) {
        s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
        return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
      }
      s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
      return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
    }

    internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public Vector3 eulerAngles {
      get {
        Vector3 r = this * Vector3.right, u = this * Vector3.up, f = this * Vector3.forward;
        return new Vector3(Degrees(Math.Asin(Mathf.Clamp(-f.y, -1, 1))), Degrees(Math.Atan2(f.x, f.z)), Degrees(Math.Atan2(r.y, u.y)));
      }
    }
    static float Degrees(double radians) => ((float)(radians * Mathf.Rad2Deg) % 360 + 360) % 360;

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
      a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      var axis = new Vector3(q.x, q.y, q.z);
      var t = Vector3.Cross(axis, v) * 2;
      return v + t * q.w + Vector3.Cross(axis, t);
    }
  }

  public static class Mathf {
    public const float Rad2Deg = (float)(180 / Math.PI);
    internal const float Deg2Rad = (float)(Math.PI / 180);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
  }

  public static class Random {
    static readonly System.Random generator = new System.Random();
    // 0 to 1, both included.
    public static float value => generator.Next(0x1000001) / (float)0x1000000;
    public static float Range(float min, float max) => min + (max - min) * value;
    public static int Range(int min, int max) => generator.Next(min, max);
  }
}

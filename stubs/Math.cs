// Stand-in for the Unity engine's math types: vectors, quaternions, rects, rays, colours, Mathf and curves.
using System;

namespace UnityEngine {

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    /// <summary>
    /// Any index other than 0 or 1 gives z here, while Unity throws IndexOutOfRangeException for
    /// indices outside 0 to 2.
    /// </summary>
    public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    // Unity's order: z first, then x, then y.
    public static Quaternion Euler(Vector3 e) { return Axis(Vector3.up, e.y) * Axis(Vector3.right, e.x) * Axis(Vector3.forward, e.z); }
    static Quaternion Axis(Vector3 a, float degrees) {
        float s = Mathf.Sin(degrees * Mathf.PI / 360f);
        return new Quaternion(a.x * s, a.y * s, a.z * s, Mathf.Cos(degrees * Mathf.PI / 360f));
    }
    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                              a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
}

public struct Rect {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
}

public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color black { get { return new Color(0, 0, 0); } }
    public static Color red { get { return new Color(1, 0, 0); } }
    public static Color green { get { return new Color(0, 1, 0); } }
    public static Color blue { get { return new Color(0, 0, 1); } }
    public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
}

public static class Mathf {
    public const float PI = MathF.PI;
    public static float Abs(float f) { return MathF.Abs(f); }
    public static float Sin(float f) { return MathF.Sin(f); }
    public static float Cos(float f) { return MathF.Cos(f); }
    public static float Tan(float f) { return MathF.Tan(f); }
    public static float Atan(float f) { return MathF.Atan(f); }
    public static float Acos(float f) { return MathF.Acos(f); }
    public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
    public static float Pow(float f, float p) { return MathF.Pow(f, p); }
    public static float Round(float f) { return MathF.Round(f); }
    public static float Repeat(float t, float length) { return t - MathF.Floor(t / length) * length; }
}

public struct Keyframe {
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

// Evaluates linearly between keys, and holds the end values outside them.
public class AnimationCurve {
    public Keyframe[] keys;
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    public float Evaluate(float time) {
        if (keys.Length == 0) return 0;
        if (time <= keys[0].time) return keys[0].value;
        for (int i = 1; i < keys.Length; i++) {
            Keyframe a = keys[i - 1], b = keys[i];
            // Unity interpolates between keys as a cubic Hermite curve using their tangents, and
            // the two-argument Keyframe has flat tangents there. Between (0,0) and (1,1), at time
            // 0.25 this stub gives 0.25 while Unity gives about 0.156. Both give 0.5 at the
            // midpoint.
            if (time <= b.time) return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
        }
        return keys[keys.Length - 1].value;
    }
}
}

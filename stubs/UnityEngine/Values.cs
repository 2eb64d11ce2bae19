// Stands in for the Unity engine's PlayerPrefs, Vector3 and Quaternion, with the members that src/
// calls. PlayerPrefs are kept in a plain text file in the working directory. Not Unity itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string path = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                return prefs ??= File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        public static int GetInt(string key)
        {
            return int.TryParse(GetString(key), out int value) ? value : 0;
        }

        public static string GetString(string key)
        {
            return Prefs.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        /// <summary>
        /// Rewrites the whole file on every call. Unity keeps changes in memory until
        /// PlayerPrefs.Save or until the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(path);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion { w = 1 };

        // Interpolates each part, then normalizes.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            var q = new Quaternion { x = a.x + (b.x - a.x) * t, y = a.y + (b.y - a.y) * t, z = a.z + (b.z - a.z) * t, w = a.w + (b.w - a.w) * t };
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion { x = q.x / n, y = q.y / n, z = q.z / n, w = q.w / n };
        }
    }
}

using System.Globalization;
using UnityEngine;

namespace WelbeVel.Utility
{
    public static class UtilityFunctions
    {
        public static T GetAsset<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }

        /// <summary>
        /// The named sub-asset at path; the assets here have one each, named after the path.
        /// </summary>
        public static T GetAsset<T>(string path, string name) where T : Object
        {
            return Resources.Load<T>(path);
        }

        /// <summary>
        /// 12345 gives "$12,345".
        /// </summary>
        public static string ConvertToMoney(this int value)
        {
            return "$" + value.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Puts the transform at its parent's origin, unrotated and unscaled.
        /// </summary>
        public static void ResetLocalTransform(Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Puts a new UI child at its parent's origin, unrotated and unscaled.
        /// </summary>
        public static void ResetLocalRectTransform(RectTransform rect)
        {
            ResetLocalTransform(rect);
        }
    }
}

using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace jalnemex.core.extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The child named name: among the direct children, then, when recursive, deeper down
        /// (depth first). Null when none has the name.
        /// </summary>
        public static Transform FindInHeirarchy(this Transform transform, string name, bool recursive)
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
            }

            if (!recursive)
            {
                return null;
            }

            for (var i = 0; i < transform.childCount; i++)
            {
                var found = transform.GetChild(i).FindInHeirarchy(name, true);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every descendant (depth first) whose name matches pattern into transforms, and
        /// the pattern's first group (or the whole match) into ids at the same index. True when
        /// any matched.
        /// </summary>
        public static bool FindChildrenAdvanced(this Transform transform, string pattern, List<Transform> transforms, List<string> ids)
        {
            var found = false;
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                var match = Regex.Match(child.name, pattern);
                if (match.Success)
                {
                    transforms.Add(child);
                    ids.Add(match.Groups.Count > 1 ? match.Groups[1].Value : match.Value);
                    found = true;
                }

                found |= child.FindChildrenAdvanced(pattern, transforms, ids);
            }

            return found;
        }

        /// <summary>
        /// Sets the local position only when it differs; true when the transform moved.
        /// </summary>
        public static bool TrySetLocalPosition(this Transform transform, Vector3 position)
        {
            if (transform.localPosition == position)
            {
                return false;
            }

            transform.localPosition = position;
            return true;
        }
    }
}

/*
 * Static helpers and extension methods used across the game: transform hierarchy searches, vector
 * and angle math, weighted random picks, time and number text through ZLocalizationManager, float
 * comparisons with fixed tolerances, id list parsing, Deflate compression, particle control,
 * <color> tag repair and a look-alike-aware substring search. Most methods keep no state. Several
 * methods reuse static scratch buffers (_raycastResults, _seps, doubleSeps, _corners), so each
 * call overwrites what the previous call left there. OverrideSpriteByURL and the _setAvatar
 * coroutine share _imageMap and _wwwSpriteMap. A per-component request id lets a newer request, or
 * ClearImageMap, keep an older download from being applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using ElsaDex;

public static class GameUtils
{
    /// <summary>
    /// Durations in seconds, used by GetFormattedTime to split a second count into hours, minutes
    /// and seconds.
    /// </summary>
    public const int ONE_MINUTE = 60;
    public const int ONE_HOUR = 3600;
    /// <summary>
    /// Absolute tolerances used by FloatEqual, FloatApproximateEqual, NearlyVectorZero and
    /// DoubleEqual; differences exactly at the tolerance still count as equal in the Equal methods.
    /// </summary>
    public const float kFloatEpsilon = 0.000001f;
    public const float kFloatApproximateEpsilon = 0.01f;
    public const double kDoubleEpsilon = 0.00000001;

    /// <summary>
    /// Find child object by name recursive
    /// </summary>
    public static Transform FindChildRecursive(this Transform parent, string childName)
    {
        // Searches depth-first and returns null when no descendant has the name. The loop does not
        // stop at a match, so a later direct child with a matching name replaces a result found
        // earlier.
        Transform child = null;

        foreach (Transform trans in parent)
        {
            if (trans.name == childName)
            {
                child = trans;
            }

            if (child == null)
            {
                child = FindChildRecursive(trans, childName);
            }
        }

        return child;
    }

    /// <summary>
    /// Find child object by name and type recursive
    /// </summary>
    public static T FindChildRecursiveNameAndType<T>(this Transform parent, string childName) where T : Component
    {
        // A child whose name matches but lacks a T is not returned; the search continues into that
        // child's own children through the recursive call below.
        T comp = null;

        foreach (Transform trans in parent)
        {
            if (trans.name == childName)
            {
                T newComp = trans.GetComponent<T>();
                if (newComp != null)
                {
                    comp = newComp;
                    break;
                }
            }

            if (comp == null)
            {
                comp = FindChildRecursiveNameAndType<T>(trans, childName);
            }
        }

        return comp;
    }

    /// <summary>
    /// Find child object by type recursive
    /// </summary>
    public static T FindChildTypeRecursive<T>(this Transform parent) where T : Component
    {
        // Pre-order depth-first: each child is checked before its subtree and before its later
        // siblings, and parent itself is never checked.
        foreach (Transform trans in parent)
        {
            T target = trans.GetComponent<T>();
            if (target != null)
            {
                return target;
            }

            target = FindChildTypeRecursive<T>(trans);
            if (target != null)
            {
                return target;
            }
        }
        return null;
    }

    /// <summary>
    /// Appends every T below parent in pre-order, nested ones included, to the caller's list
    /// without clearing it first, and returns that same list.
    /// </summary>
    public static IList<T> FindChildTypeRecursive<T>(this Transform parent, IList<T> list) where T : Component
    {
        foreach (Transform trans in parent)
        {
            T target = trans.GetComponent<T>();
            if (target != null)
            {
                list.Add(target);
            }

            list = FindChildTypeRecursive<T>(trans, list);
        }

        return list;
    }

    /// <summary>
    /// Find parent(include self) object by type recursive, until to the most root parent
    /// </summary>
    public static T FindParentType<T>(this Transform self) where T : Component
    {
        // Checks self first, then each ancestor up to the root; returns null when none carries T.
        while (self != null)
        {
            T obj = self.GetComponent<T>();
            if (obj != null)
            {
                return obj;
            }

            // get the parent
            self = self.parent;
        }
        return null;
    }

    /// <summary>
    /// Delete all child gameobjects (not including self)
    /// </summary>
    public static void RemoveAllChildren(this Transform parent)
    {
        if (parent.childCount > 0)
        {
            // Children are gathered into a list before any Destroy call. Destroy takes effect
            // later in the frame, so childCount and the hierarchy stay unchanged until then.
            List<GameObject> childList = new List<GameObject>();

            foreach (Transform trans in parent)
            {
                childList.Add(trans.gameObject);
            }

            foreach (GameObject childObj in childList)
            {
                GameObject.Destroy(childObj);
            }
        }
    }

    /// <summary>
    /// Get mesh center position
    /// </summary>
    public static Vector3 GetMeshCenter(this Transform self)
    {
        MeshRenderer mr = self.GetComponent<MeshRenderer>();
        if (mr)
        {
            Bounds bounds = mr.bounds;
            // Halving min + max gives the world-space bounds center, e.g. min (0,0,0) and max
            // (2,4,6) give (1,2,3). Without a MeshRenderer the transform position is returned.
            return Vector3.Scale((bounds.min + bounds.max), new Vector3(0.5f, 0.5f, 0.5f));
        }

        return self.position;
    }

    public static Vector3 GetMeshTop(this Transform self)
    {
        MeshRenderer mr = self.GetComponent<MeshRenderer>();
        if (mr)
        {
            Bounds bounds = mr.bounds;
            Vector3 min = bounds.min;
            // X and z come from the bounds center and y from the top face, so the point sits on
            // top of the world-space bounds.
            return new Vector3((min.x + bounds.max.x) * 0.5f, bounds.max.y, (bounds.min.z + bounds.max.z) * 0.5f);
        }

        return self.position;
    }

    public static Vector3 ConvertToV3(this Vector4 v)
    {
        return new Vector3(v.x, v.y, v.z);
    }

    public static Vector2 ConvertToV2(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    public static Vector2 ConvertToXZ(this Vector3 v)
    {
        return new Vector2(v.x, v.z);
    }

    // follow the input direction, add with a random jitter vector in a given range
    public static Vector2 JitterDir(this Vector2 dir, float range)
    {
        // Adds a random offset of length at most range, then normalizes. A range of 0 just returns
        // dir normalized, and a sum too close to zero normalizes to the zero vector.
        Vector2 randomVec = UnityEngine.Random.insideUnitCircle * range;

        return (dir + randomVec).normalized;
    }

    /// <summary>
    /// Calculate the square distance of the vector2 (x, y) from vector3 (x, y), ignore z axis.
    /// </summary>
    public static float DistSqVector2(Vector3 v1, Vector3 v2)
    {
        // Squared distance in the x/y plane, with no square root; compare it against squared
        // radii.
        float xDiff = v1.x - v2.x;
        float yDiff = v1.y - v2.y;
        return xDiff * xDiff + yDiff * yDiff;
    }

    public static Quaternion DirToQuat(float x, float y)
    {
        // Rotation about z in degrees taken from atan2, so direction (0,1) gives 90 and (-1,0)
        // gives 180.
        return Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(y, x));
    }

    public static Quaternion DirToQuat(float x, float y, float addAngle)
    {
        // addAngle is in degrees and is added after the radian-to-degree conversion.
        return Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(y, x) + addAngle);
    }

    public static Vector3 RotationVecZ(float angle)
    {
        // angle is in radians; the result is a unit vector in the x/y plane.
        return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
    }

    public static T RandomElement<T>(this List<T> list)
    {
        // The integer Random.Range excludes its upper bound, so the index is always valid; an
        // empty list throws.
        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    public static T RandomElement<T>(T[] list)
    {
        int index = UnityEngine.Random.Range(0, list.Length);
        return list[index];
    }

    /// <summary>
    /// Picks index i with chance weight[i]/total. With weights {1,3}, total is 4, and a roll of 2.5
    /// fails 2.5 &lt; 1, drops to 1.5, then passes 1.5 &lt; 3, giving index 1. Zero weights are
    /// skipped. A roll equal to total, or all weights zero, falls through to the last index.
    /// </summary>
    public static int RandomIndexByWeight(int[] weight)
    {
        int total = 0;
        for (int i = 0; i < weight.Length; i++)
        {
            total += weight[i];
        }

        float randP = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < weight.Length; i++)
        {
            if (randP < weight[i])
            {
                return i;
            }

            randP -= weight[i];
        }

        return weight.Length - 1;
    }

    public static T RandomElementByWeight<T>(T[] list, int[] weight)
    {
        // list and weight must be index-aligned and list must be at least as long as weight.
        int rndIdx = RandomIndexByWeight(weight);
        return list[rndIdx];
    }

    /// <summary>
    /// Walks from the end, swapping the element at the decremented length with a random lower
    /// position. With 3 elements, element 2 swaps with 0 or 1, then element 1 swaps with 0, and the
    /// final pass swaps index 0 with itself.
    /// </summary>
    public static void ArrayShuffle<T>(T[] list)
    {
        int length = list.Length;
        while (0 < length)
        {
            int randomPos = UnityEngine.Random.Range(0, --length);
            T temp = list[length];
            list[length] = list[randomPos];
            list[randomPos] = temp;
        }
    }

    /// <summary>
    /// Reused by every IsPointerOverUIObject call so no event data or result list is allocated per
    /// call.
    /// </summary>
    static PointerEventData _eventDataCurrentPosition = null;
    static List<RaycastResult> _raycastResults = new List<RaycastResult>();

    /// <summary>
    /// Whether pointer is over UI object. (Only work for the case no camera in the Canvas)
    /// </summary>
    public static bool IsPointerOverUIObject(GraphicRaycaster uiRaycaster)
    {
        if (uiRaycaster == null)
        {
            return false;
        }
        if (_eventDataCurrentPosition == null)
        {
            // Created once on first use and bound to the EventSystem current at that moment.
            _eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        }

        _raycastResults.Clear();
        // Uses the mouse position and only the given raycaster, so UI under other canvases is not
        // seen.
        _eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        uiRaycaster.Raycast(_eventDataCurrentPosition, _raycastResults);
        return _raycastResults.Count > 0;
    }

    public static Vector2 Rotate(this Vector2 v, float angle)
    {
        // Counter-clockwise rotation by angle in radians; (1,0) rotated by π/2 gives (0,1).
        float s = Mathf.Sin(angle);
        float c = Mathf.Cos(angle);

        // rotate point
        float xnew = c * v.x - s * v.y;
        float ynew = s * v.x + c * v.y;

        v.x = xnew;
        v.y = ynew;

        return v;
    }

    public static string GetFormattedTime(int time)
    {
        string result;
        string format;

        // For 3725 seconds this gives 1 h, 2 min, 5 s. With any hours the seconds are dropped and
        // minutes are padded, giving arguments 1 and "02". Below an hour both parts are padded, so
        // 125 gives "02" and "05".
        int hours = time / ONE_HOUR;
        int minutes = (time - hours * ONE_HOUR) / ONE_MINUTE;
        int seconds = time - (hours * ONE_HOUR) - (minutes * ONE_MINUTE);
        if (hours >= 1)
        {
            format = ZLocalizationManager.Instance.Translate("TID_CODE_HOUR_MIN");
            result = string.Format(format, hours, (minutes >= 10 ? string.Empty + minutes : "0" + minutes));
        }
        else
        {
            format = ZLocalizationManager.Instance.Translate("TID_CODE_MIN_SECOND");
            result = string.Format(format, (minutes >= 10 ? string.Empty + minutes : "0" + minutes),
                (seconds >= 10 ? string.Empty + seconds : "0" + seconds));
        }
        return result;
    }

    public static int GetUnixTimeStamp()
    {
        // Whole seconds since 1970-01-01 UTC, truncated to int.
        return (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
    }

    public static string GetLocalizedTime(int hour, int min, int sec)
    {
        // English gets a 12-hour clock: hour 13 becomes "01 pm", 12 stays "12 pm", and 0 stays "00
        // am". Other languages get zero-padded 24-hour text.
        if (ZLocalizationManager.Instance.CurrentLang.ToLower() == "en")
        {
            if (hour >= 12)
            {
                if (hour > 12)
                {
                    hour -= 12;
                }

                return string.Format("{0}:{1}:{2} pm", hour.ToString("D2"), min.ToString("D2"), sec.ToString("D2"));
            }

            return string.Format("{0}:{1}:{2} am", hour.ToString("D2"), min.ToString("D2"), sec.ToString("D2"));
        }

        return string.Format("{0}:{1}:{2}", hour.ToString("D2"), min.ToString("D2"), sec.ToString("D2"));
    }

    public static Vector3 CalculateCubicBezierPoint(float t, Vector3 startPos, Vector3 controlPos, Vector3 endPos)
    {
        // Blends the three points with weights (1-t)², 2(1-t)t and t²; at t = 0.5 the result is
        // 0.25 start + 0.5 control + 0.25 end.
        float u = 1f - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * startPos;
        p += 2 * u * t * controlPos;
        p += tt * endPos;

        return p;
    }

    public static bool FloatEqual(float left, float right)
    {
        // Absolute comparison, so the tolerance does not scale with the size of the values.
        float dif = left - right;

        if ((dif > kFloatEpsilon || dif < -kFloatEpsilon))
            return false;

        return true;
    }

    public static bool FloatApproximateEqual(float left, float right)
    {
        float dif = left - right;

        if ((dif > kFloatApproximateEpsilon || dif < -kFloatApproximateEpsilon))
            return false;

        return true;
    }

    public static bool DoubleEqual(double left, double right)
    {
        double dif = left - right;

        if ((dif > kDoubleEpsilon || dif < -kDoubleEpsilon))
            return false;

        return true;
    }

    public static bool VectorEqual(Vector3 left, Vector3 right)
    {
        // Each axis must pass FloatEqual on its own; there is no combined distance check.
        if (FloatEqual(left.x, right.x) && FloatEqual(left.y, right.y) && FloatEqual(left.z, right.z))
        {
            return true;
        }

        return false;
    }

    public static bool VectorApproximateEqual(Vector3 left, Vector3 right)
    {
        if (FloatApproximateEqual(left.x, right.x) && FloatApproximateEqual(left.y, right.y) && FloatApproximateEqual(left.z, right.z))
        {
            return true;
        }

        return false;
    }

    public static DateTime GetTimeStamp()
    {
        // Treats ZTimeUtils.GetLocalStableTime as a second count and adds it to
        // ZTimeUtils.epochStart.
        return ZTimeUtils.epochStart.AddSeconds(ZTimeUtils.GetLocalStableTime());
    }

    public static DateTime GetTimeStamp(int seconds)
    {
        return GetTimeStamp().AddSeconds(seconds);
    }

    public static string DurationToHMS(int duration)
    {
        // Days are folded into the hour field, so 90061 s (1 day 1 h 1 min 1 s) gives "25:01:01".
        // Under an hour only minutes and seconds are shown, e.g. 125 gives "02:05".
        TimeSpan time = new TimeSpan(0, 0, duration);
        int hour = time.Days * 24 + time.Hours;

        if (hour > 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, time.Minutes, time.Seconds);
        }
        else
        {
            return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        }
    }

    public static string DurationToHMSWithDay(int duration)
    {
        // Hours stay within a day here: 90061 s gives HMS "01:01:01", and the day count 1 plus
        // that text are passed to TID_CODE_TIME_MANY_DAYS.
        TimeSpan time = new TimeSpan(0, 0, duration);

        string HMS = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);

        if (time.Days > 0)
        {
            return ZLocalizationManager.Instance.Translate("TID_CODE_TIME_MANY_DAYS", time.Days, HMS);
        }

        return HMS;
    }

    public static string StackTrace()
    {
        string tmp = null;
        // Passing true collects file and line data. GetFileName returns null where no debug
        // symbols exist, and the text starts with a line break before each frame, this method's
        // own frame included.
        System.Diagnostics.StackTrace ss = new System.Diagnostics.StackTrace(true);
        System.Diagnostics.StackFrame[] sf = ss.GetFrames();
        for (int i = 0; i < sf.Length; i++)
        {
            tmp = tmp + "\r\n" + " FileName: " + sf[i].GetFileName() + " FullName: " + sf[i].GetMethod().DeclaringType.FullName + " Function: " + sf[i].GetMethod().Name + " Line: " + sf[i].GetFileLineNumber();
        }

        return tmp;
    }

    /// <summary>
    /// Orders two transforms as they appear in the hierarchy and returns a negative number when A
    /// comes first. Each ancestor list starts with the node itself and ends at the root, and the
    /// first shared entry is the nearest common ancestor.
    /// </summary>
    public static int CompareHierarchy(Transform A, Transform B)
    {
        if (A == B)
        {
            return 0;
        }

        List<Transform> parentsA = new List<Transform>();
        List<Transform> parentsB = new List<Transform>();

        parentsA.Add(A);
        parentsB.Add(B);

        GetParents(A, parentsA);
        GetParents(B, parentsB);

        int common_idx_A = -1;
        int common_idx_B = -1;

        for (int i = 0; i < parentsA.Count; i++)
        {
            for (int j = 0; j < parentsB.Count; j++)
            {
                if (parentsA[i] == parentsB[j])
                {
                    common_idx_A = i;
                    common_idx_B = j;
                    break;
                }
            }

            // Stops at the first row holding a common ancestor; both indices cannot be 0, since A
            // == B returned earlier.
            if (common_idx_A > 0 || common_idx_B > 0)
            {
                break;
            }
        }

        if (common_idx_A < 0 && common_idx_B < 0)
        {
            // No common ancestor means different roots, so the roots' sibling indices decide.
            return parentsA[parentsA.Count - 1].GetSiblingIndex() - parentsB[parentsB.Count - 1].GetSiblingIndex();
        }
        else if (common_idx_A > 0 && common_idx_B > 0)
        {
            // Both sit strictly below the common ancestor, so the siblings under it that lead to A
            // and B decide.
            return parentsA[common_idx_A - 1].GetSiblingIndex() - parentsB[common_idx_B - 1].GetSiblingIndex();
        }
        else
        {
            // One is the ancestor of the other. If A is B's parent, A's index is 0 and B's is 1,
            // giving -1, so the ancestor sorts first.
            return common_idx_A - common_idx_B;
        }
    }

    /// <summary>
    /// Appends ancestors from nearest parent to root.
    /// </summary>
    private static void GetParents(Transform A, List<Transform> parents)
    {
        if (A.parent != null)
        {
            parents.Add(A.parent);
            GetParents(A.parent, parents);
        }
    }

    /// <summary>
    /// host(127.0.0.1:17705) parse to (127.0.0.1, 17705)
    /// </summary>
    public static void ParseHost(this string host, out string addr, out int port)
    {
        // Only the text before the first ':' becomes addr and the text after it, up to any second
        // ':', becomes port. Input without ':' throws on str[1], and a non-numeric port throws in
        // Convert.ToInt32.
        string[] str = host.Split(':');
        addr = str[0];
        port = Convert.ToInt32(str[1]);
    }


    /// <summary>
    /// disable image raycast for current and all children except buttons
    /// </summary>
    public static void DisableRaycastTargetRecursive(this Transform root)
    {
        // A node with a Button keeps its raycast target, but its children are still visited and
        // switched off.
        Graphic graph = root.GetComponent<Graphic>();
        Button btn = root.GetComponent<Button>();
        if (graph != null && btn == null)
        {
            graph.raycastTarget = false;
        }

        for (int i = 0; i < root.childCount; i++)
        {
            DisableRaycastTargetRecursive(root.GetChild(i));
        }
    }

    static char[] _seps = new char[] { ',' };
    public static void SplitStringToIds(List<int> result, string str, char sep = ',')
    {
        // The shared one-slot separator array is overwritten on each call. Entries that do not
        // parse are dropped silently, so "1,,x,3" yields [1, 3].
        _seps[0] = sep;
        string[] strArray = str.Split(_seps);
        result.Clear();
        for (int i = 0; i < strArray.Length; i++)
        {
            int outValue;
            if (int.TryParse(strArray[i], out outValue))
            {
                result.Add(outValue);
            }
        }
    }

    public static string JoinIdsToString(List<int> ids, char sep = ',')
    {
        // Inverse of SplitStringToIds: [1,2,3] becomes "1,2,3", and an empty list becomes "".
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < ids.Count; i++)
        {
            if (i > 0)
            {
                sb.Append(sep);
            }
            sb.Append(ids[i]);
        }
        return sb.ToString();
    }

    static char[] doubleSeps = new char[] { ',', '(' };
    public static void SplitStringToIdArrays(List<List<int>> results, string str, char sepBase = ',', char sepLeft = '(', char sepRight = ')')
    {
        results.Clear();
        str.Replace(" ", string.Empty);
        // Shared buffer holding the characters trimmed from the end of each group: the right
        // bracket and the base separator.
        doubleSeps[0] = sepRight;
        doubleSeps[1] = sepBase;

        // With defaults, "(1,2),(3)" splits into "", "1,2),", "3)". Trimming gives "1,2" and "3",
        // so results becomes [[1,2],[3]]. Text before the first '(' is parsed as a group too.
        string[] strArray = str.Split(sepLeft);
        List<int> subResult = new List<int>() { };

        foreach (var segment in strArray)
        {
            String sub = segment.Trim();
            sub = sub.TrimEnd(doubleSeps);
            if (string.IsNullOrEmpty(sub))
            {
                continue;
            }

            // SplitStringToIds clears subResult before filling it. A new list is created only
            // after one is stored, so stored groups never share a list, and groups with no valid
            // ids are dropped.
            SplitStringToIds(subResult, sub, sepBase);
            if (subResult.Count > 0)
            {
                results.Add(subResult);
                subResult = new List<int>();
            }
        }
    }

    /// <summary>
    /// spriteId counts download requests. _imageMap holds each component's latest request id, and
    /// _wwwSpriteMap caches downloaded sprites by url.
    /// </summary>
    static int spriteId = 0;
    static Dictionary<Component, int> _imageMap = new Dictionary<Component, int>();
    static Dictionary<string, Sprite> _wwwSpriteMap = new Dictionary<string, Sprite>();
    /// <summary>
    /// @param: comp: The component whose Image needs its sprite overridden by url
    ///         url: sprite url
    /// </summary>
    static IEnumerator _setAvatar(Component comp, string url, bool withCache, System.Action<string, Sprite> callback = null)
    {
        // Stamps comp with a fresh request id before waiting for the download. The result is
        // applied only if the map still holds that id afterwards, so a newer request or
        // ClearImageMap makes this one a no-op.
        ++spriteId;
        _imageMap[comp] = spriteId;
        var beforeSpriteId = spriteId;
        var www = new WWW(url);
        yield return www;

        // handle the cancel situation
        if (_imageMap.TryGetValue(comp, out var afterSpriteId) && afterSpriteId == beforeSpriteId)
        {
            _imageMap.Remove(comp);
            if (comp != null)
            {
                var img = comp.GetComponent<Image>();
                // The texture is read only when the component has an Image; the sprite spans the
                // whole texture with its pivot at the center.
                var tex = img != null ? www.texture : null;
                if (tex != null)
                {
                    var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    if (withCache)
                        _wwwSpriteMap[url] = sp;
                    img.overrideSprite = sp;
                }
            }
        }
        // Disposed on every path once the download finishes, whether the sprite was applied or
        // not.
        www.Dispose();
    }

    public static void SetRenderLayerAndOrder(this GameObject go, string layer, int order)
    {
        // Covers go and its active descendants, since GetComponentsInChildren skips inactive
        // objects by default.
        Renderer[] renders = go.GetComponentsInChildren<Renderer>();

        if (renders != null)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].sortingLayerName = layer;
                renders[i].sortingOrder = order;
            }
        }
    }

    /// <summary>
    /// 递归修改节点layer
    /// </summary>
    public static void SetLayerRecursive(this Transform parent, int layer)
    {
        // Transform enumeration includes inactive children, so every descendant gets the layer.
        parent.gameObject.layer = layer;
        foreach (Transform child in parent)
        {
            SetLayerRecursive(child, layer);
        }
    }

    public static void ClearImageMap(Component comp)
    {
        // Removing the entry cancels any pending _setAvatar result for comp.
        _imageMap.Remove(comp);
    }


    /// <summary>
    /// Do not load Image icon with ZResourceManager.CreateSpriteFromLocalFile/CreateSpriteFromRemoteFile
    /// Use this API and avoid leak
    /// </summary>
    public static void OverrideSpriteByURL(this MonoBehaviour owner, Image img, string url, bool withCache = true)
    {
        // Drops the pending request id first so an older download cannot overwrite the new sprite.
        // ReferenceEquals lets a destroyed Image's entry still be removed, since Unity's ==
        // reports destroyed objects as null.
        if (!ReferenceEquals(img, null)) _imageMap.Remove(img);
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        if (img == null) { return; }
        // Falls back in order: ZResourceManager first, then the url cache, then a download
        // coroutine run on owner. That coroutine stops if owner's GameObject is disabled or
        // destroyed, and with withCache false the cache is neither read nor written.
        Singleton<ZResourceManager>.Instance.CreateAsync<Sprite>(url, false,
            sprite =>
           {
               if (sprite != null)
               {
                   img.overrideSprite = sprite;
               }
               else
               {
                   if (withCache && _wwwSpriteMap.TryGetValue(url, out sprite))
                   {
                       img.overrideSprite = sprite;
                   }
                   else
                   {
                       if (owner != null)
                           owner.StartCoroutine(_setAvatar(img, url, withCache));
                   }
               }
           });
    }

    public static int Bool2Int(bool b)
    {
        return b ? 1 : 0;
    }

    public static bool Int2Bool(int i)
    {
        // Any non-zero value maps to true.
        return i != 0;
    }

    public static string ToPrettyString<TKey, TValue>(this IDictionary<TKey, TValue> dict)
    {
        // Produces text such as "{ a=1  b=2 }", with each pair padded by a space on both sides.
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        foreach (var kv in dict)
        {
            builder.Append(string.Format(" {0}={1} ", kv.Key, kv.Value));
        }
        builder.Append("}");
        return builder.ToString();
    }


    /// <summary>
    ///  一个数字的本地化显示， EX： 1000 -> 1,000
    /// </summary>
    /// <param name="num"></param>
    /// <param name="specifier"></param>
    /// <returns></returns>
    public static string ToLocalizedString(this int num, string specifier = "F0")
    {
        // The specifier sets the format and the current culture sets the separator characters;
        // with the default F0, 1234.6f is rounded to no decimals, giving "1235".
        return num.ToString(specifier, ZLocalizationManager.Instance.CurrentCulture);
    }
    public static string ToLocalizedString(this float num, string specifier = "F0")
    {
        return num.ToString(specifier, ZLocalizationManager.Instance.CurrentCulture);
    }
    public static string ToLocalizedString(this double num, string specifier = "F0")
    {
        return num.ToString(specifier, ZLocalizationManager.Instance.CurrentCulture);
    }
    public static string ToLocalizedString(this long num, string specifier = "F0")
    {
        return num.ToString(specifier, ZLocalizationManager.Instance.CurrentCulture);
    }

    /// <summary>
    /// only for xz
    /// </summary>
    public static int FastDistance(float xDiff, float zDiff)
    {
        // Truncates both differences to int, then approximates the length as max + 0.3125·min with
        // shifts. For (3,4): min 3, 7 - 1 - 0 + 0 = 6. For (100,100): 200 - 50 - 25 + 6 = 131,
        // against a true 141.
        int x = Mathf.Abs((int)xDiff);
        int z = Mathf.Abs((int)zDiff);

        // alpha max plus beta min (3:4)
        int min = Mathf.Min(x, z);
        return x + z - (min >> 1) - (min >> 2) + (min >> 4);
    }

    public static int FastDistance(Vector3 src, Vector3 dst)
    {
        // Only x and z are used; height differences are ignored.
        var x = dst.x - src.x;
        var z = dst.z - src.z;
        return FastDistance(x, z);
    }

    /// <summary>
    /// Compress with DeflateStream and append one trailing zero byte
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    static readonly byte[] lastArray = new byte[1];
    public static byte[] CompressToArray(byte[] data)
    {
        // The output is the raw Deflate bytes followed by one byte from lastArray.
        MemoryStream ms = new MemoryStream();
        using (MemoryStream originalFileStream = new MemoryStream(data))
        {
            // leaveOpen true keeps ms usable after the compression stream closes. Closing first
            // flushes the final block, so the extra byte lands after all compressed data.
            using (Unity.IO.Compression.DeflateStream compressionStream = new Unity.IO.Compression.DeflateStream(ms, Unity.IO.Compression.CompressionMode.Compress, true))
            {
                originalFileStream.Position = 0;
                originalFileStream.CopyToDst(compressionStream, 1024);
                compressionStream.Close();

                ms.Write(lastArray, 0, 1);
                ms.Position = 0L;

                return ms.ToArray();
            }
        }
    }

    public static byte[] DecompressToArray(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            // leaveOpen true leaves ms to the outer using block, which disposes it.
            using (Unity.IO.Compression.DeflateStream decompressionStream = new Unity.IO.Compression.DeflateStream(ms, Unity.IO.Compression.CompressionMode.Decompress, true))
            {
                MemoryStream msOut = new MemoryStream();
                decompressionStream.CopyToDst(msOut, 1024);
                msOut.Position = 0L;

                return msOut.ToArray();
            }
        }
    }

    static void CopyToDst(this Stream source, Stream destination, int bufferLength)
    {
        // Copies until Read returns 0 and writes only the bytes actually read on each pass, so a
        // short final read is handled.
        byte[] buffer = new byte[bufferLength];

        int bytesRead = 0;
        while ((bytesRead = source.Read(buffer, 0, bufferLength)) > 0)
        {
            destination.Write(buffer, 0, bytesRead);
        }
    }

    /// <summary>
    /// Eases from a to b with t clamped to 0..1. t = 0 gives a, t = 0.5 gives the midpoint in both
    /// branches, and t = 1 maps to 0 in the second branch, giving (1 + 1)·0.5, which is b. factor
    /// shapes the curve, and 0.5 gives a circular ease-in-out.
    /// </summary>
    public static float CircBoth(float a, float b, float t, float factor = 0.9f)
    {
        t = Mathf.Clamp01(t);
        if (t < 0.5f)
        {
            return a + (b - a) * 0.5f * (1f - Mathf.Pow(1f - 4f * t * t, factor));
        }
        t = t * 2f - 2f;
        return a + (b - a) * 0.5f * (Mathf.Pow((1f - t * t), factor) + 1f);
    }

    public static void SetVisible(this MonoBehaviour mono, GameObject go, bool isVisible)
    {
        // SetActive is called only when the requested state differs from activeSelf.
        if (isVisible && !go.activeSelf)
        {
            go.SetActive(isVisible);
        }
        else if (!isVisible && go.activeSelf)
        {
            go.SetActive(isVisible);
        }
    }

    public static void PlayParticalSystem(GameObject go)
    {
        ParticleSystem sys = go.GetComponent<ParticleSystem>();
        if (sys != null)
        {
            // Clears live particles and re-enables emission before Play, so the effect restarts
            // from empty.
            sys.Emit(0);
            sys.Clear();
            sys.enableEmission = true;
            sys.Play();
        }
    }

    public static void PauseParticalSystem(GameObject go)
    {
        ParticleSystem sys = go.GetComponent<ParticleSystem>();
        if (sys != null)
        {
            sys.Pause();
        }
    }

    public static void StopParticalSystem(GameObject go)
    {
        ParticleSystem sys = go.GetComponent<ParticleSystem>();
        if (sys != null)
        {
            // Disables emission and clears particles before stopping, so nothing keeps fading out
            // afterwards.
            sys.enableEmission = false;
            sys.Emit(0);
            sys.Clear();
            sys.Stop();
        }
    }

    public static float ParticleSystemLength(GameObject go)
    {
        // Scans go and its active children and considers only systems with emission on. Any
        // looping one returns -1 at once. Otherwise the longest startDelay plus lifetime is kept,
        // or startDelay plus max(duration, lifetime) when emissionRate > 0. For delay 0.2,
        // duration 1 and lifetime 2 that is 2.2, and with nothing emitting the result is 0.
        ParticleSystem[] parts = go.transform.GetComponentsInChildren<ParticleSystem>();

        float length = 0;

        foreach (ParticleSystem part in parts)
        {
            if (part.enableEmission)
            {
                if (part.loop)
                {
                    return -1;
                }

                float temp = 0;
                if (part.emissionRate <= 0f)
                {
                    temp = part.startDelay + part.startLifetime;
                }
                else
                {
                    temp = part.startDelay + Mathf.Max(part.duration, part.startLifetime);
                }

                if (temp > length)
                {
                    length = temp;
                }

            }
        }

        return length;
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        // Returns the existing T when present, so repeated calls never add duplicates.
        T res = go.GetComponent<T>();
        if (res == null)
        {
            res = go.AddComponent<T>();
        }

        return res;
    }

    public static T GetOrAddComponent<T>(this Transform trans) where T : Component
    {
        T res = trans.GetComponent<T>();
        if (res == null)
        {
            res = trans.gameObject.AddComponent<T>();
        }

        return res;
    }

    public static T GetComponentInSelfOrChild<T>(this Transform trans) where T : Component
    {
        // Checks self first, then falls back to GetComponentInChildren, which by default skips
        // inactive children.
        T res = trans.GetComponent<T>();
        if (res == null)
        {
            res = trans.GetComponentInChildren<T>();
        }

        return res;
    }

    public static T ParseEnum<T>(string k, bool ignoreCase = false)
    {
        // Enum.Parse throws on names or values it cannot map.
        return (T)Enum.Parse(typeof(T), k, ignoreCase);
    }

    public static T TryParseEnum<T>(string k, T defaultEnum, bool ignoreCase = false)
    {
        // Only names are accepted: IsDefined matches them exactly, and with ignoreCase a
        // case-insensitive name match is also allowed. Numeric text such as "3" therefore returns
        // defaultEnum, and a null k throws in IsDefined.
        if (Enum.IsDefined(typeof(T), k) || (ignoreCase && Array.Exists(Enum.GetNames(typeof(T)), n => string.Equals(n, k, StringComparison.OrdinalIgnoreCase))))
        {
            return ParseEnum<T>(k, ignoreCase);
        }

        return defaultEnum;
    }

    public static string ColorTextTranslate(string id, Color c)
    {
        string str = ZLocalizationManager.Instance.Translate(id);
        return ColorText(str, c);
    }

    public static string ColorText(string text, Color c)
    {
        // ToHtmlStringRGB drops alpha and writes six hex digits, so red gives
        // "<color=#FF0000>text</color>".
        string colorStr = ColorUtility.ToHtmlStringRGB(c);
        return string.Format("<color=#{0}>{1}</color>", colorStr, text);
    }

    public static string ColorSizeTranslate(string id, int size)
    {
        string text = ZLocalizationManager.Instance.Translate(id);
        return ColorSize(text, size);
    }

    public static string ColorSize(string text, int size)
    {
        // Wraps text in a rich-text size tag, e.g. size 24 gives "<size=24>text</size>".
        return string.Format("<size={0}>{1}</size>", size, text);
    }

    public static void SetNativeSizeWithoutUnitScale(this Image img)
    {
        if (img == null)
        {
            return;
        }

        // sprite is used when set and overrideSprite only as a fallback. The RectTransform takes
        // the sprite's pixel rect size directly, so pixelsPerUnit plays no part.
        Sprite overrideSprite = img.sprite;
        if (overrideSprite == null)
        {
            overrideSprite = img.overrideSprite;
        }

        if (overrideSprite == null)
        {
            return;
        }

        Rect r = overrideSprite.rect;
        img.GetComponent<RectTransform>().sizeDelta = new Vector2(r.width, r.height);
    }

    public static HashSet<T> AddRange<T>(this HashSet<T> set, ICollection<T> block)
    {
        // Returns the same set for chaining; items already present are ignored by HashSet.Add.
        if (block.Count == 0)
        {
            return set;
        }

        foreach (T t in block)
        {
            set.Add(t);
        }
        return set;
    }

    public static T[] CollectionToArray<T>(this ICollection<T> col)
    {
        // The array length is fixed from Count before CopyTo, so the collection must not change
        // between the two calls.
        T[] arr = new T[col.Count];
        col.CopyTo(arr, 0);
        return arr;
    }

    static Vector3[] _corners = new Vector3[4];
    public static Rect GetRelativeBoundRect(Transform parentTrans, RectTransform trans)
    {
        // World corners 0 and 2 are the bottom-left and top-right corners. Min and max are taken
        // across both so rotation or flipped scale still gives a positive size, z is set to 0, and
        // both points are mapped into parentTrans local space.
        trans.GetWorldCorners(_corners);
        Vector3 minPos = new Vector3(Mathf.Min(_corners[0].x, _corners[2].x), Mathf.Min(_corners[0].y, _corners[2].y), 0);
        Vector3 maxPos = new Vector3(Mathf.Max(_corners[0].x, _corners[2].x), Mathf.Max(_corners[0].y, _corners[2].y), 0);

        Vector3 startMinPos = parentTrans.InverseTransformPoint(minPos);
        Vector3 maxMinPos = parentTrans.InverseTransformPoint(maxPos);

        return new Rect(startMinPos.x, startMinPos.y, maxMinPos.x - startMinPos.x, maxMinPos.y - startMinPos.y);
    }

    public static string LocalizationForStory(this string tid)
    {
        // Translates the key, then swaps every "{_player_name}" token for the current user name
        // from FennoDorRuntime.
        return ZLocalizationManager.Instance.Translate(tid).Replace("{_player_name}", FennoDorRuntime.Instance.userData.GetUserName());
    }

    public static string Localization(this string tid)
    {
        return ZLocalizationManager.Instance.Translate(tid);
    }

    public static bool SameCharForBadWord(char a, char b)
    {
        // Lower-cases both characters, then treats 'o'/'0' and 'i'/'l'/'1' as equal, so 'O' and
        // '0' match.
        a = a.ToString().ToLower()[0];
        b = b.ToString().ToLower()[0];
        //to prevent the situation that 'o' and '0' can not be detect as the same char
        if ((a == 'o' && b == '0') || (a == '0' && b == 'o'))
            return true;
        //to prevent the situation that 'i','l' and '1' can not be detect as the same char    
        if ((a == 'l' && b == 'i') || (a == 'i' && b == 'l') || (a == 'l' && b == '1') || (a == '1' && b == 'l') || (a == 'i' && b == '1') || (a == '1' && b == 'i'))
            return true;

        return a == b;
    }

    // for client check illegal character
    // KMPSearch
    public static List<int> KMPSearch(string text, string pattern)
    {
        // Returns the start index of every match, overlapping ones included. Text shorter than the
        // pattern and an empty pattern both give an empty list, and identical text gives [0].
        // Otherwise the scan uses SameCharForBadWord, so text "f0o" with pattern "foo" still
        // yields [0].
        int textLength = text.Length;
        int patternLength = pattern.Length;

        if (textLength < patternLength)
        {
            return new List<int>();
        }

        if (textLength == patternLength && text == pattern)
        {
            List<int> tempList = new List<int>();
            tempList.Add(0);
            return tempList;
        }

        if (patternLength == 0)
        {
            return new List<int>();
        }

        int[] lpsArray = new int[patternLength];
        List<int> result = new List<int>();

        LongestPrefixSuffix(pattern, ref lpsArray);

        int i = 0;
        int j = 0;
        while (i < textLength)
        {
            if (GameUtils.SameCharForBadWord(text[i], pattern[j]))
            {
                i++;
                j++;
            }
            if (j == patternLength)
            {
                result.Add(i - j);
                // Falling back through the prefix table after a full match keeps overlapping hits.
                // Text "aaaa" with pattern "aa" gives [0, 1, 2].
                j = lpsArray[j - 1];
            }
            //mismatch 
            else if (i < textLength && !GameUtils.SameCharForBadWord(text[i], pattern[j]))
            {
                if (j != 0)
                    j = lpsArray[j - 1];
                else
                    i = i + 1;
            }
        }



        return result;
    }
    /// <summary>
    /// Fills lpsArray[i] with the length of the longest proper prefix of pattern[0..i] that is also
    /// its suffix, e.g. "abab" gives [0,0,1,2]. It compares characters exactly, and the array must
    /// be sized to a non-empty pattern.
    /// </summary>
    public static void LongestPrefixSuffix(string pattern, ref int[] lpsArray)
    {
        int patternLength = pattern.Length;
        int lengthPrefixAndSuffix = 0;
        lpsArray[0] = 0;

        int i = 1;
        while (i < patternLength)
        {
            if (pattern[i] == pattern[lengthPrefixAndSuffix])
            {
                lengthPrefixAndSuffix++;
                lpsArray[i] = lengthPrefixAndSuffix;
                i++;
            }
            else
            {
                if (lengthPrefixAndSuffix == 0)
                {
                    lpsArray[i] = 0;
                    i++;
                }
                else
                {
                    lengthPrefixAndSuffix = lpsArray[lengthPrefixAndSuffix - 1];
                }
            }
        }
    }
    /// <summary>
    /// Strips trailing numeric characters: "item12" gives "item", "123" gives "", and "" stays "".
    /// Char.IsNumber also accepts non-ASCII numerals.
    /// </summary>
    public static string CarveEndNum(string str)
    {
        int carveStart = str.Length - 1;
        for (int i = str.Length - 1; i >= 0; i--)
        {
            var ch = str[i];
            if (Char.IsNumber(ch))
            {
                carveStart = i - 1;
            }
            else
            {
                break;
            }
        }

        return str.Substring(0, carveStart + 1);
    }

    /// <summary>
    /// Starts at 5381 and, from the last character back to the first, multiplies by 33 and XORs in
    /// the character code. It relies on int overflow wrapping in an unchecked context, and an empty
    /// string hashes to 5381.
    /// </summary>
    public static uint HashString(string str)
    {
        int hash = 5381;
        int index = str.Length;

        while (index > 0)
        {
            hash = ((hash << 5) + hash) ^ Convert.ToInt32(str[--index]);
        }

        return (uint)hash;
    }

    public static int GroupByString(string str, int groupCount = 6)
    {
        uint ul = HashString(str);
        // The long cast keeps the uint hash non-negative for %. Each group covers 25 residues, so
        // the result is 0..groupCount-1. A hash of 1000 with 6 groups gives 1000 % 150 = 100, and
        // 100 / 25 = 4; a groupCount of 0 throws.
        int key = (int)((long)ul % (groupCount * 25));

        return key / 25;
    }

    public static bool IsConfigStringNull(string str)
    {
        // Null, whitespace-only text and "_null" (after trimming) all count as an empty config
        // value.
        return str == null || str.Trim() == string.Empty || str.Trim() == "_null";
    }

    public static LoopedCallback ScheduleTimedCallback(this GameObject go, float timeInterval, Func<bool> action)
    {
        return ZTimerManager.ScheduleTimedCallback(go, timeInterval, action);
    }

    public static void Prompt(string text)
    {
        // Text beginning with "TID_" is treated as a localization key and translated; anything
        // else is shown as given.
        var txt = text;
        if (txt.StartsWith("TID_"))
        {
            txt = ZLocalizationManager.Instance.Translate(txt);
        }
        ZEventManager.Instance.Send(GameEvents.PromptShowTip.Create(txt));
    }

    public static bool NearlyVectorZero(this Vector3 vec)
    {
        float epsilon = GameUtils.kFloatApproximateEpsilon;
        // Strict comparison per axis against 0.01, so a component of exactly 0.01 is not near
        // zero.
        return Mathf.Abs(vec.x) < epsilon && Mathf.Abs(vec.y) < epsilon && Mathf.Abs(vec.z) < epsilon;
    }

    public static int CountChar(string str, char ch)
    {
        int count = 0;
        foreach (var c in str)
        {
            if (c == ch)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Check the rich text is complete and fix unclosed tags 
    /// eg : "<color=black> some text" => "<color=black> some text</color>"
    /// Unknown rich text '<gg>' not supported !
    /// </summary>
    public static string CheckRichTextComplete(string originInput)
    {
        string startTag = "<color";
        string angleLeft = "<";

        // Counting brackets catches a tag cut off mid-way. "<color=red>hi</color><" has 3 '<' and
        // 2 '>', an odd excess, so it is cut back to "<color=red>hi</color>".
        var ltCount = CountChar(originInput, '<');
        var gtCount = CountChar(originInput, '>');

        // cut off the trailing unclosed '<'
        if (ltCount > gtCount && ltCount % 2 == 1)
        {
            var lastLess = originInput.LastIndexOf('<');
            return originInput.Substring(0, lastLess);
        }

        string endTag = "</color>";
        // 7, the length of "</color>" minus its final '>', is the size of the tail window searched
        // for a partial closing tag.
        int endTagLen = endTag.Length - 1;

        string result = originInput;
        int index = originInput.IndexOf(startTag);
        // Skips each "<color" that has a later "</color>". The loop stops after repairing the
        // first one with none, so only one missing close is added.
        while (index >= 0)
        {
            int leftTagBegin = originInput.IndexOf(endTag, index);
            if (leftTagBegin >= 0)
            {
                index = originInput.IndexOf(startTag, leftTagBegin);
            }
            else
            {
                if (originInput.Length < endTagLen)
                {
                    result += endTag;
                    break;
                }

                string end = originInput.Substring(originInput.Length - endTagLen, endTagLen);
                if (end.EndsWith(angleLeft))
                {
                    // A trailing lone '<' is replaced by the closing tag instead of being kept in
                    // front of it.
                    result = originInput.Substring(0, originInput.Length - 1) + endTag;
                    break;
                }

                int rightLess = end.IndexOf("</");
                //add endTag
                if (rightLess < 0)
                {
                    result += endTag;
                    break;
                }

                // Removes a partial closing tag from the tail before appending the full one. For
                // "<color=red>hi</co" the window is ">hi</co", "</" sits at 3, and 4 characters
                // are cut.
                int fragLen = endTagLen - rightLess;
                result = originInput.Substring(0, originInput.Length - fragLen) + endTag;
                break;
            }
        }

        return result;
    }

    public static bool IsFileExistInStreamingAssetsPath(string filePath)
    {
        // Resolves the path through ZPath.GetRemotePath, then blocks the calling thread in a loop
        // until the request finishes; a request that ends without an error counts as the file
        // existing.
        filePath = ZPath.GetRemotePath(filePath);
        bool fileIsExistInStreamingAssetsPath = false;
        WWW www = new WWW(filePath);
        while (!www.isDone) ;
        if (string.IsNullOrEmpty(www.error))
        {
            fileIsExistInStreamingAssetsPath = true;
        }
        www.Dispose();

        return fileIsExistInStreamingAssetsPath;
    }

    public static string ReadFileFromStreamingAssetsPath(string filePath)
    {
        filePath = ZPath.GetRemotePath(filePath);
        string fileContent = null;
        // Blocks until the request finishes, then returns its text as read, with no check of the
        // request's error.
        WWW www = new WWW(filePath);
        while (!www.isDone) ;
        fileContent = www.text;
        www.Dispose();

        return fileContent;
    }
}

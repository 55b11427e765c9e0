using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using I2.Loc;
using UnityEngine;

public static class Utilities
{
    // Standard-shader render modes, in the order of the shader's "_Mode" property.
    public enum BlendMode
    {
        Opaque,
        Cutout,
        Fade,
        Transparent
    }

    // UnityEngine.Rendering.BlendMode numbers used by the Standard shader's blend properties.
    private const int blendZero = 0;
    private const int blendOne = 1;
    private const int blendSrcAlpha = 5;
    private const int blendOneMinusSrcAlpha = 10;

    #region Localization

    //-------------------------------------------------------
    public static string GetTranslation(string term, bool fixForRTL = false)
    {
        if (string.IsNullOrEmpty(term))
        {
            return string.Empty;
        }

        // A term with no text in the current language is shown as the term itself.
        string translation = LocalizationManager.GetTermTranslation(term, fixForRTL);
        // An empty translation counts as missing, just like no translation at all.
        if (string.IsNullOrEmpty(translation))
        {
            return term;
        }
        return translation;
    }

    #endregion

    #region Logs

    //-------------------------------------------------------
    public static void LogError(string message, string color, bool bold = false)
    {
        string text = bold ? "<b>" + message + "</b>" : message;
        Debug.LogError("<color=" + color + ">" + text + "</color>");
    }

    //-------------------------------------------------------
    public static void LogError(bool condition, string message, string color)
    {
        if (condition)
        {
            LogError(message, color);
        }
    }

    #endregion

    #region Layers

    //-------------------------------------------------------
    public static void SetLayerRecursively(GameObject go, string layerName)
    {
        // NameToLayer gives -1 for an unknown layer name.
        SetLayerRecursively(go, LayerMask.NameToLayer(layerName));
    }

    //-------------------------------------------------------
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }

        go.layer = layer;
        // Every descendant gets the layer, whether active or not.
        foreach (Transform child in go.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    //-------------------------------------------------------
    public static int AddToLayerMask(this int mask, string layerName)
    {
        return mask | (1 << LayerMask.NameToLayer(layerName));
    }

    //-------------------------------------------------------
    public static int RemoveFromLayerMask(this int mask, string layerName)
    {
        return mask & ~(1 << LayerMask.NameToLayer(layerName));
    }

    #endregion

    #region Maths

    //-------------------------------------------------------
    // A value that went past min or max is folded back inside by the distance it went past.
    public static float PingPongValue(float value, float min, float max)
    {
        if (max <= min)
        {
            return min;
        }

        float range = max - min;
        // C# % keeps the sign of the dividend, so a negative remainder is moved up by one period.
        // For example, with min 0 and max 10, 12 gives 8 and -3 gives 3.
        float t = (value - min) % (2f * range);
        if (t < 0f)
        {
            t += 2f * range;
        }
        return min + range - Mathf.Abs(t - range);
    }

    //-------------------------------------------------------
    // 1 while value is below start (a fraction of limit), then falling to 0 as value reaches limit.
    public static float GetSmoothFactor(float value, float limit, float start)
    {
        // With no limit, or a start at or above 1, nothing is ever damped.
        if (limit == 0f || start >= 1f)
        {
            return 1f;
        }

        float ratio = value / limit;
        if (ratio <= start)
        {
            return 1f;
        }
        // For example, limit 100, start 0.8 and value 90 give (1-0.9)/(1-0.8) = 0.5. Values past
        // the limit give 0.
        return Mathf.Clamp01((1f - ratio) / (1f - start));
    }

    //-------------------------------------------------------
    public static float GetAngle180Range(float angle)
    {
        angle = GetAngleNormalRange(angle);
        // The result lies in (-180, 180]: 270 becomes -90, and 180 stays 180.
        if (angle > 180f)
        {
            angle -= 360f;
        }
        return angle;
    }

    //-------------------------------------------------------
    public static float GetAngleNormalRange(float angle)
    {
        // % keeps the sign, so -90 first gives -90 and is then moved up to 270.
        angle %= 360f;
        if (angle < 0f)
        {
            angle += 360f;
        }
        return angle;
    }

    //-------------------------------------------------------
    public static Vector3 GetVectorAngles180Range(Vector3 angles)
    {
        return new Vector3(GetAngle180Range(angles.x), GetAngle180Range(angles.y), GetAngle180Range(angles.z));
    }

    //-------------------------------------------------------
    // Angle of a vector in its x-y plane, in degrees from the x axis (-180..180).
    public static float GetVectorAngle(Vector3 vector)
    {
        return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
    }

    //-------------------------------------------------------
    public static Vector3 RotateVector(Vector3 vector, Vector3 eulerAngles)
    {
        return Quaternion.Euler(eulerAngles) * vector;
    }

    //-------------------------------------------------------
    // Signed angle from a to b seen around axis, both taken in the plane across the axis.
    public static float AngleWithDirection(Vector3 a, Vector3 b, Vector3 axis)
    {
        Vector3 flatA = Vector3.ProjectOnPlane(a, axis);
        Vector3 flatB = Vector3.ProjectOnPlane(b, axis);
        return Vector3.SignedAngle(flatA, flatB, axis);
    }

    //-------------------------------------------------------
    // The points where two lines come closest; false (and both points at their line points) when
    // the lines are parallel.
    public static bool ClosestPointsOnTwoLines(out Vector3 closestPointLine1, out Vector3 closestPointLine2, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
    {
        closestPointLine1 = linePoint1;
        closestPointLine2 = linePoint2;

        float a = Vector3.Dot(lineVec1, lineVec1);
        float b = Vector3.Dot(lineVec1, lineVec2);
        float e = Vector3.Dot(lineVec2, lineVec2);
        float d = a * e - b * b;
        // A near-zero determinant means parallel lines, or a direction of zero length; the out
        // points stay at the line points.
        if (Mathf.Abs(d) < 1e-6f)
        {
            return false;
        }

        Vector3 r = linePoint1 - linePoint2;
        float c = Vector3.Dot(lineVec1, r);
        float f = Vector3.Dot(lineVec2, r);
        // s and t are the line parameters of the closest points, so the lines are treated as
        // endless, not as segments.
        float s = (b * f - c * e) / d;
        float t = (a * f - c * b) / d;

        closestPointLine1 = linePoint1 + lineVec1 * s;
        closestPointLine2 = linePoint2 + lineVec2 * t;
        return true;
    }

    //-------------------------------------------------------
    public static Vector3 NearestPointOnFiniteLine(Vector3 start, Vector3 end, Vector3 point)
    {
        Vector3 line = end - start;
        float length = line.magnitude;
        // A segment of near-zero length gives its start point.
        if (length < 1e-6f)
        {
            return start;
        }

        Vector3 direction = line / length;
        // The projection is clamped to the segment, so a point beyond either end gives that end.
        float distance = Mathf.Clamp(Vector3.Dot(point - start, direction), 0f, length);
        return start + direction * distance;
    }

    //-------------------------------------------------------
    public static float GetAverage(List<float> values)
    {
        // Null or empty input gives 0, not NaN.
        if (values == null || values.Count == 0)
        {
            return 0f;
        }

        float sum = 0f;
        for (int i = 0; i < values.Count; i++)
        {
            sum += values[i];
        }
        return sum / values.Count;
    }

    #endregion

    #region Lists

    //-------------------------------------------------------
    public static void Shuffle<T>(List<T> list)
    {
        RandomizeList(list);
    }

    //-------------------------------------------------------
    // Fisher-Yates shuffle in place.
    public static void RandomizeList<T>(this List<T> list)
    {
        if (list == null)
        {
            return;
        }

        for (int i = list.Count - 1; i > 0; i--)
        {
            // Random.Range with ints excludes its maximum, so i + 1 lets an element stay in place.
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    #endregion

    #region Text

    //-------------------------------------------------------
    // "m:ss", or "h:mm:ss" with hours.
    public static string FormatTime(float seconds, bool showHours)
    {
        int total = Mathf.Max(0, Mathf.FloorToInt(seconds));
        int hours = total / 3600;
        // Minutes are not wrapped here, so without hours 3725 seconds read "62:05"; with hours the
        // same value gives "1:02:05".
        int minutes = total / 60;
        int secs = total % 60;

        if (showHours)
        {
            return hours + ":" + (minutes % 60).ToString("00") + ":" + secs.ToString("00");
        }
        return minutes + ":" + secs.ToString("00");
    }

    #endregion

    #region Materials

    //-------------------------------------------------------
    // The Standard shader's render-mode setup: blend factors, depth writing, keywords and queue.
    public static void SetupMaterialWithBlendMode(Material material, BlendMode blendMode)
    {
        if (material == null)
        {
            return;
        }

        material.SetFloat("_Mode", (float)blendMode);

        switch (blendMode)
        {
            case BlendMode.Opaque:
                // An empty tag removes the override, so the shader's own RenderType applies.
                material.SetOverrideTag("RenderType", "");
                material.SetInt("_SrcBlend", blendOne);
                material.SetInt("_DstBlend", blendZero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // -1 makes the material use its shader's own queue.
                material.renderQueue = -1;
                break;
            case BlendMode.Cutout:
                material.SetOverrideTag("RenderType", "TransparentCutout");
                material.SetInt("_SrcBlend", blendOne);
                material.SetInt("_DstBlend", blendZero);
                material.SetInt("_ZWrite", 1);
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // The AlphaTest queue, so cut-out objects draw after opaque ones.
                material.renderQueue = 2450;
                break;
            case BlendMode.Fade:
                material.SetOverrideTag("RenderType", "Transparent");
                material.SetInt("_SrcBlend", blendSrcAlpha);
                // Fade multiplies the whole colour by its alpha, so highlights fade out as well.
                material.SetInt("_DstBlend", blendOneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
            case BlendMode.Transparent:
                material.SetOverrideTag("RenderType", "Transparent");
                material.SetInt("_SrcBlend", blendOne);
                // One over OneMinusSrcAlpha is premultiplied alpha: the colour is not multiplied
                // again by its alpha here, so reflections stay visible on see-through surfaces.
                material.SetInt("_DstBlend", blendOneMinusSrcAlpha);
                // Transparent modes do not write depth, so objects behind them still draw.
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
        }
    }

    //-------------------------------------------------------
    public static void RenderTextureToPng(RenderTexture renderTexture, string path)
    {
        RenderTexture previous = RenderTexture.active;
        // ReadPixels reads from the active render texture, so this one is made active and the
        // previous one is restored afterwards.
        RenderTexture.active = renderTexture;

        Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBA32, false);
        texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();

        RenderTexture.active = previous;

        File.WriteAllBytes(path, texture.EncodeToPNG());
        // The readback texture is needed only for the encode and is destroyed right after it.
        UnityEngine.Object.Destroy(texture);
        Debug.Log("RenderTextureToPng: " + path);
    }

    //-------------------------------------------------------
    // Render textures left behind by the water system after a level.
    public static void DestroyWaterTextures()
    {
        RenderTexture[] textures = UnityEngine.Object.FindObjectsOfType<RenderTexture>();
        int count = 0;
        for (int i = 0; i < textures.Length; i++)
        {
            // Any loaded render texture whose name contains "water", in any case, is destroyed,
            // whoever owns it.
            if (textures[i] && textures[i].name.IndexOf("Water", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                UnityEngine.Object.Destroy(textures[i]);
                count++;
            }
        }
        Debug.Log("DestroyWaterTextures: " + count);
    }

    //-------------------------------------------------------
    public static void CheckTextureMemory()
    {
        Debug.Log("Texture memory: VRAM " + SystemInfo.graphicsMemorySize + " MB, masterTextureLimit " + QualitySettings.masterTextureLimit);
    }

    #endregion

    #region Objects

    //-------------------------------------------------------
    // Memory clean-up after a scene change: one frame for pending destroys, then a collection.
    public static IEnumerator CleanUp()
    {
        // Destroy takes effect only at the end of the frame, so the collection waits one frame.
        yield return null;
        GC.Collect();
    }

    //-------------------------------------------------------
    public static void DisableAllScripts(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        // The true flag includes inactive children, and the object's own scripts are disabled too.
        MonoBehaviour[] scripts = go.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < scripts.Length; i++)
        {
            scripts[i].enabled = false;
        }
    }

    //-------------------------------------------------------
    // An object that ended below the terrain is lifted back onto it.
    public static void CheckUndergroundAndFix(Transform target)
    {
        if (target == null)
        {
            return;
        }

        const float rayHeight = 100f;
        RaycastHit hit;
        // The ray starts 100 units above the object and is 200 units long, so only terrain within
        // 100 units below it is found.
        Vector3 origin = target.position + Vector3.up * rayHeight;
        if (Physics.Raycast(origin, Vector3.down, out hit, rayHeight * 2f, LayerMask.GetMask("Terrain")))
        {
            // The object is only ever lifted, never pushed down onto the terrain.
            if (hit.point.y > target.position.y)
            {
                target.position = new Vector3(target.position.x, hit.point.y, target.position.z);
            }
        }
    }

    #endregion

    #region System

    //-------------------------------------------------------
    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    //-------------------------------------------------------
    public static void CopyDirectory(string sourcePath, string destinationPath)
    {
        DirectoryInfo source = new DirectoryInfo(sourcePath);
        if (!source.Exists)
        {
            Debug.LogError("CopyDirectory no source: " + sourcePath);
            return;
        }

        // Existing target files are overwritten, and subdirectories are copied recursively.
        Directory.CreateDirectory(destinationPath);
        foreach (FileInfo file in source.GetFiles())
        {
            file.CopyTo(Path.Combine(destinationPath, file.Name), true);
        }
        foreach (DirectoryInfo directory in source.GetDirectories())
        {
            CopyDirectory(directory.FullName, Path.Combine(destinationPath, directory.Name));
        }
    }

    //-------------------------------------------------------
    // A Steam game invite that started the game arrives on the command line as its connect string
    // ("fisheryId#tournament@room"), alone or after "+connect".
    public static void CheckCommanLineArguments()
    {
        string[] args = Environment.GetCommandLineArgs();
        // Index 0 is the program path.
        for (int i = 1; i < args.Length; i++)
        {
            string invite = null;
            // If the argument after "+connect" is not a valid invite, the loop still tests that
            // argument again on its own.
            if (args[i] == "+connect" && i + 1 < args.Length)
            {
                invite = args[i + 1];
            }
            else if (IsInviteMessage(args[i]))
            {
                invite = args[i];
            }

            if (invite != null && IsInviteMessage(invite))
            {
                Debug.Log("CheckCommanLineArguments invite: " + invite);
                if (SteamStatsManager.Instance)
                {
                    SteamStatsManager.Instance.ProcessInviteMessage(invite);
                }
                // Only the first valid invite is handled.
                return;
            }
        }
    }

    //-------------------------------------------------------
    private static bool IsInviteMessage(string text)
    {
        int separatorFishery = text.IndexOf('#');
        int separatorGameType = text.IndexOf('@');
        // The first '#' must not be at the start, the first '@' must come after it, and something
        // must follow the '@'. For example, "12#0@room" passes and "#0@room" does not.
        if (separatorFishery <= 0 || separatorGameType <= separatorFishery || separatorGameType == text.Length - 1)
        {
            return false;
        }

        int fisheryId;
        // Only the part before '#' is checked, and it must parse as an int.
        return int.TryParse(text.Substring(0, separatorFishery), out fisheryId);
    }

    //-------------------------------------------------------
    // The server clock is Steam's; while Steam is not running only the local clock is known.
    public static IEnumerator PrintServerTime()
    {
        Debug.Log("Local time: " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + " UTC");
        if (!SteamManager.Initialized)
        {
            Debug.LogError("PrintServerTime: Steam not initialized");
        }
        yield break;
    }

    #endregion
}

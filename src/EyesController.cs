using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every eye that has started, so the fight can pick eyes by type and side.
/// </summary>
public class EyesController : Singleton<EyesController>
{
    public List<EyeElement> eyes = new List<EyeElement>();

    public void init_eye(EyeElement eye)
    {
        if (!eyes.Contains(eye)) eyes.Add(eye);
    }

    /// <summary>
    /// Live eyes of that type on that side; destroyed ones are skipped.
    /// </summary>
    public List<EyeElement> get_eyes(eyeType type, bool isLeft)
    {
        return eyes.FindAll(eye => eye != null && eye.type == type && eye.isLeft == isLeft);
    }
}

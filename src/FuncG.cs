using UnityEngine;

/// <summary>
/// Takes a GameObject to dispose of, e.g. Object.Destroy.
/// </summary>
public delegate void FuncG(GameObject obj);

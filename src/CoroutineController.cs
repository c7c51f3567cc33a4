using UnityEngine;

/// <summary>
/// Keeps coroutines running after the panel that started them closes.
/// </summary>
public class CoroutineController : DDOLSingleton<CoroutineController>
{
}

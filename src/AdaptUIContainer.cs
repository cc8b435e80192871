using UnityEngine;

/// <summary>Marks the UI container under the main camera that AppState.uiContainer makes.</summary>
public class AdaptUIContainer : MonoBehaviour
{
}

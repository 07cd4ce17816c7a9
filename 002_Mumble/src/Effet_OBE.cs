/*
 * Image effect of the Main Camera shown while the player is out of body: obe.cs enables it when the
 * etheric body leaves and disables it on the way back. It renders the camera-effects pass.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class Effet_OBE : FinalCameraEffectsProCommandBuffer
{
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        PerformOnRenderImage(source, destination);
    }
}

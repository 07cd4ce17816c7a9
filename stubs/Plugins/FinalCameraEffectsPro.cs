// Stand-in for the FinalCameraEffectsPro plug-in's camera-effects base class: the effect passes the image through.
using UnityEngine;

public class FinalCameraEffectsProCommandBuffer : MonoBehaviour
{
	protected void PerformOnRenderImage(RenderTexture source, RenderTexture destination) { Graphics.Blit(source, destination); }
}

/*
 * Camera effect component that, each time Unity renders this camera (edit mode included), passes
 * the source and destination textures to the inherited PerformOnRenderImage.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[HelpURL("https://projectwilberforce.github.io/cameralens/manual/")]
[ImageEffectTransformsToLDR]
public class FinalCameraEffectsProWithTonemapping : FinalCameraEffectsProCommandBuffer {

    #region Unity Engine methods
    private void OnRenderImage(RenderTexture source, RenderTexture destination) {
		PerformOnRenderImage(source, destination);
	}
	
	#endregion
}

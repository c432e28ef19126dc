/*
 * Applies graphics settings for the current quality level to a camera, a SEGI component, a
 * post-processing behaviour and two other components. Start enables segi and then calls
 * UpdateGraphics, which reads the quality level and sets those components per case. Levels 0 to 5
 * pick a profile from Profiles by level index, so the array needs at least six entries. Level 6
 * drops post-processing and switches to forward rendering. Any level with no case leaves
 * everything unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public class QualitySets : MonoBehaviour {
	//Public Set Settings
	public Camera GameCamera;
	public SEGICascaded segi;
	public PostProcessingProfile[] Profiles;
	public PostProcessingProfile CustomProfile;
	public PostProcessingBehaviour ProfileScript;
	public ReplacementShader Replacement;
	public LowQualityTest LowQuality;
	//Non Set Settings
	public static bool C_segi;
	public static bool C_Bloom;
	public static bool C_Anti;

	void Start () {
		
		// UpdateGraphics disables this again for every level from 0 to 6; only other levels leave
		// it on.
		segi.enabled = true;

		UpdateGraphics ();
	}

	public void UpdateGraphics () {
        // Are we using the custom profile?


        int QualityLevel = QualitySettings.GetQualityLevel ();
		switch (QualityLevel) {
			// Assigns only the custom profile, so every other component keeps its current state.
			case -1: ProfileScript.profile = CustomProfile;
			break;
		// Levels 0 to 2 differ only in SEGI voxel resolution and half resolution; level 1, for
		// example, uses low voxels at half resolution.
		case 0: Replacement.enabled = false; LowQuality.enabled = false; ProfileScript.enabled = true; GameCamera.renderingPath = RenderingPath.DeferredShading; segi.voxelResolution =SEGICascaded.VoxelResolution.high;  ProfileScript.profile = Profiles [QualityLevel]; segi.enabled = false; segi.halfResolution = false;
			break;
		case 1: Replacement.enabled = false; LowQuality.enabled = false; ProfileScript.enabled = true; GameCamera.renderingPath = RenderingPath.DeferredShading; segi.voxelResolution = SEGICascaded.VoxelResolution.low; ; ProfileScript.profile = Profiles [QualityLevel]; segi.enabled = false; segi.halfResolution = true;
			break;
		case 2: Replacement.enabled = false; LowQuality.enabled = false; ProfileScript.enabled = true; GameCamera.renderingPath = RenderingPath.DeferredShading; segi.voxelResolution = SEGICascaded.VoxelResolution.low; ; ProfileScript.profile = Profiles [QualityLevel]; segi.halfResolution = false; segi.enabled = false;
			break;
		// Levels 3 to 5 leave the SEGI resolution settings as they were.
		case 3: Replacement.enabled = false; LowQuality.enabled = false; ProfileScript.enabled = true; ProfileScript.profile = Profiles [QualityLevel]; segi.enabled = false; GameCamera.renderingPath = RenderingPath.DeferredShading;
			break;
		case 4: Replacement.enabled = false; LowQuality.enabled = false; ProfileScript.enabled = true; ProfileScript.profile = Profiles [QualityLevel]; segi.enabled = false; GameCamera.renderingPath = RenderingPath.DeferredShading;
			break;
		case 5: Replacement.enabled = false; LowQuality.enabled = false; ProfileScript.enabled = true; ProfileScript.profile = Profiles [QualityLevel]; segi.enabled = false; GameCamera.renderingPath = RenderingPath.DeferredShading;
			break;
		// Lowest setting: the replacement shader and LowQuality are turned on, post-processing is
		// cleared and turned off, and rendering uses forward.
		case 6: Replacement.enabled = true; LowQuality.enabled = true; ProfileScript.profile = null; ProfileScript.enabled = false; segi.enabled = false; GameCamera.renderingPath = RenderingPath.Forward;
			break;
		}
	}
}

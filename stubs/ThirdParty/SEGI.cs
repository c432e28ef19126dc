// Stand-in for SEGI (Sonic Ether's voxel global-illumination camera effect, cascaded version): a component holding its settings, without rendering.
#pragma warning disable

public class SEGICascaded : UnityEngine.MonoBehaviour
{
    public enum VoxelResolution { low = 64, high = 128 }

    public VoxelResolution voxelResolution = VoxelResolution.high;
    public bool updateGI = true;
    public bool halfResolution = true;
    public UnityEngine.Light sun;
    public UnityEngine.Color skyColor;
    public bool sphericalSkylight = false;
}

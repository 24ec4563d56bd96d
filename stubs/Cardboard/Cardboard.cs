// Stand-in for the Cardboard SDK (Cardboard, CardboardHead, CardboardAudioSource, CardboardAudioListener): no viewer, no sound; the host sets the head pose and the trigger.
using UnityEngine;

public class Cardboard
{
	public static readonly Cardboard SDK = new Cardboard();
	public readonly Pose3D HeadPose = new Pose3D();
	public bool Triggered, BackButtonPressed;
	public bool VRModeEnabled = true;
	public bool NativeDistortionCorrectionSupported => false;
	public void Recenter() => HeadPose.Orientation = Quaternion.identity;
}

public class Pose3D
{
	public Quaternion Orientation = Quaternion.identity;
}

public class CardboardHead : MonoBehaviour
{
	public bool trackRotation = true;
	public bool trackPosition = true;
}

public class CardboardAudioSource : MonoBehaviour
{
	public bool mute;
	public bool isPlaying { get; private set; }
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public class CardboardAudioListener : MonoBehaviour
{
}

// Part of the engine stand-in: types that only the Lua bindings name; they carry the engine's base
// types and signatures and nothing more.
namespace UnityEngine
{
	public sealed class Skybox : Behaviour { }
	public class Rigidbody : Component { }
	public sealed class Rigidbody2D : Component { }
	public class Collider2D : Behaviour { }
	public sealed class BoxCollider2D : Collider2D { }
	public class TrackedReference { }
	/// <summary>
	/// Unlike Unity's Animation, which enumerates its AnimationStates, this has no members.
	/// </summary>
	public sealed class Animation : Behaviour { }
	/// <summary>
	/// Unity's AnimationClip derives from Motion, not straight from Object.
	/// </summary>
	public sealed class AnimationClip : Object { }
	public sealed class AnimationState : TrackedReference { }
	public sealed class AnimationEvent { }
	public sealed class AnimationCurve { }
	public struct AnimatorStateInfo { }
	public struct AnimatorClipInfo { }
	public struct AnimatorTransitionInfo { }
	public sealed class QualitySettings : Object { }
	public sealed class RenderSettings : Object { }
	public sealed class Microphone { }
	public sealed class SleepTimeout { }
	public enum AnimationBlendMode { Blend, Additive }
	public enum QueueMode { CompleteOthers, PlayNow = 2 }
	public enum PlayMode { StopSameLayer, StopAll = 4 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
}

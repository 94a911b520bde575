// Stand-in for the Unity engine (UnityEngine): AnimationCurve, as the NGUI tweens hold it. The scripts only copy
// one tween's curve to another, so it holds nothing.
namespace UnityEngine
{
    public partial class AnimationCurve
    {
    }
}

// Stand-in for the Unity engine's UnityEngine.Animator: no clips play, so the parameters it is given
// drive nothing and no state is ever the current one.
namespace UnityEngine;

public class Animator : Behaviour
{
    public static int StringToHash(string name)
    {
        uint h = 2166136261;
        foreach (char c in name) h = (h ^ c) * 16777619;
        return (int)h;
    }

    public void SetBool(string name, bool value) { }
    public void SetBool(int id, bool value) { }
    public void SetTrigger(int id) { }
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
}

public struct AnimatorStateInfo
{
    public bool IsName(string name) => false;
}

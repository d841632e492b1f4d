// Stand-in for the Unity engine's UnityEngine.Object: the base of what a scene holds.
namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null;
        }
    }
}

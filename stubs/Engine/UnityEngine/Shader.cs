// Stand-in for UnityEngine.Shader: a blank placeholder that a Material names.
namespace UnityEngine
{
    public class Shader : Object { }
}

// Stand-in for the UI effect library's ParameterTexture, which the project's effect interface names; nothing is drawn.
namespace Coffee.UIExtensions
{
    public class ParameterTexture
    {
    }
}
